// Stand-in for Lucene.Net 2.x (Lucene.Net.Search.Filter, RangeFilter); RangeFilter hands on to Lucene.Net 4.8's TermRangeFilter.
extern alias LN48;

using System.Collections;
using Lucene.Net.Index;
using L48Index = LN48::Lucene.Net.Index;
using L48Search = LN48::Lucene.Net.Search;

namespace Lucene.Net.Search
{
    /// <summary>
    /// Restricts the hits of a search to the documents whose bit is set.
    /// </summary>
    public abstract class Filter
    {
        /// <summary>One bit per document number of the reader; documents past the end count as unset.</summary>
        public abstract BitArray Bits(IndexReader reader);
    }

    /// <summary>
    /// Documents with a term of the field between lower and upper in text order. A null bound
    /// leaves that side open.
    /// </summary>
    public class RangeFilter : Filter
    {
        private readonly L48Search.TermRangeFilter filter;

        public RangeFilter(string fieldName, string lowerTerm, string upperTerm, bool includeLower, bool includeUpper)
        {
            filter = L48Search.TermRangeFilter.NewStringRange(fieldName, lowerTerm, upperTerm, includeLower, includeUpper);
        }

        public override BitArray Bits(IndexReader reader)
        {
            BitArray bits = new BitArray(reader.MaxDoc());
            foreach (L48Index.AtomicReaderContext leaf in reader.Lucene48.Leaves)
            {
                L48Search.DocIdSet set = filter.GetDocIdSet(leaf, leaf.AtomicReader.LiveDocs);
                L48Search.DocIdSetIterator docs = set == null ? null : set.GetIterator();
                if (docs == null)
                {
                    continue;
                }
                for (int doc = docs.NextDoc(); doc != L48Search.DocIdSetIterator.NO_MORE_DOCS; doc = docs.NextDoc())
                {
                    bits.Set(leaf.DocBase + doc, true);
                }
            }
            return bits;
        }
    }
}
