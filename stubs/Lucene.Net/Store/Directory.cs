// Stand-in for Lucene.Net 2.x (Lucene.Net.Store.Directory), handed on to a Lucene.Net 4.8 Directory.
extern alias LN48;

using L48Store = LN48::Lucene.Net.Store;

namespace Lucene.Net.Store
{
    /// <summary>
    /// A place that holds an index.
    /// </summary>
    public abstract class Directory
    {
        internal readonly L48Store.Directory Lucene48;

        internal Directory(L48Store.Directory directory)
        {
            Lucene48 = directory;
        }
    }
}
