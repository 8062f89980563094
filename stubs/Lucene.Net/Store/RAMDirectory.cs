// Stand-in for Lucene.Net 2.x (Lucene.Net.Store.RAMDirectory), handed on to Lucene.Net 4.8's RAMDirectory.
extern alias LN48;

using L48Store = LN48::Lucene.Net.Store;

namespace Lucene.Net.Store
{
    /// <summary>
    /// An index in memory.
    /// </summary>
    public class RAMDirectory : Directory
    {
        public RAMDirectory()
            : base(new L48Store.RAMDirectory())
        {
        }
    }
}
