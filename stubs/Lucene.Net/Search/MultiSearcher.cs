// Stand-in for Lucene.Net 2.x (Lucene.Net.Search.MultiSearcher, ParallelMultiSearcher), handed on to a Lucene.Net 4.8 MultiReader.
extern alias LN48;

using System.Linq;
using L48Index = LN48::Lucene.Net.Index;

namespace Lucene.Net.Search
{
    /// <summary>
    /// Searches several searchers as one index; document numbers run on from one searcher to the
    /// next. With no searchers every search has no hits. Close closes the searchers too.
    /// </summary>
    public class MultiSearcher : Searcher
    {
        private readonly Searcher[] searchers;
        private readonly L48Index.MultiReader reader;

        public MultiSearcher(Searchable[] searchables)
        {
            searchers = searchables.Cast<Searcher>().ToArray();
            reader = new L48Index.MultiReader(searchers.Select(s => s.Reader).ToArray(), false);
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
            foreach (Searcher searcher in searchers)
            {
                searcher.Close();
            }
        }
    }

    /// <summary>
    /// A MultiSearcher; the stub searches its searchers together in the calling thread.
    /// </summary>
    public class ParallelMultiSearcher : MultiSearcher
    {
        public ParallelMultiSearcher(Searchable[] searchables)
            : base(searchables)
        {
        }
    }
}
