// Stand-in for Lucene.Net 2.x (Lucene.Net.Search.IndexSearcher), handed on to a Lucene.Net 4.8 DirectoryReader.
extern alias LN48;

using Lucene.Net.Store;
using L48Index = LN48::Lucene.Net.Index;

namespace Lucene.Net.Search
{
    /// <summary>
    /// Searches the index of a directory as it was committed when the searcher was made.
    /// </summary>
    public class IndexSearcher : Searcher
    {
        private readonly L48Index.DirectoryReader reader;

        public IndexSearcher(Directory directory)
        {
            reader = L48Index.DirectoryReader.Open(directory.Lucene48);
        }

        internal override L48Index.IndexReader Reader
        {
            get
            {
                return reader;
            }
        }

        public override void Close()
        {
            reader.Dispose();
        }
    }
}
