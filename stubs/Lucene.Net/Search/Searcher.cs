// Stand-in for Lucene.Net 2.x (Lucene.Net.Search.Searchable, Searcher), searching with Lucene.Net 4.8's IndexSearcher.
extern alias LN48;

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lucene.Net.Index;
using L48Index = LN48::Lucene.Net.Index;
using L48Search = LN48::Lucene.Net.Search;

namespace Lucene.Net.Search
{
    /// <summary>
    /// Something that can be searched; the stub's searchers are the only implementations.
    /// </summary>
    public interface Searchable
    {
    }

    /// <summary>
    /// Searches one Lucene.Net 4.8 reader. All matching documents are collected with their
    /// scores, the filter's bits are applied, and the hits are sorted: by score, by a field, or
    /// by a custom comparator. Filters and comparators are given an IndexReader over the whole
    /// searcher, so their document numbers are those of the hits.
    /// </summary>
    public abstract class Searcher : Searchable
    {
        internal abstract L48Index.IndexReader Reader { get; }

        public Hits Search(Query query, Sort sort)
        {
            return Search(query, null, sort);
        }

        public Hits Search(Query query, Filter filter, Sort sort)
        {
            IndexReader reader = new IndexReader(Reader);
            HitCollector collector = new HitCollector(filter == null ? null : filter.Bits(reader));
            new L48Search.IndexSearcher(Reader).Search(query.Lucene48, collector);

            SortField field = sort == null ? null : sort.Field;
            ScoreDocComparator comparator = field == null ? null : field.NewComparator(reader);
            Comparer<ScoreDoc> order = Comparer<ScoreDoc>.Create((a, b) =>
            {
                int c;
                if (comparator == null)
                {
                    c = b.score.CompareTo(a.score);
                }
                else
                {
                    c = field.Reverse ? comparator.Compare(b, a) : comparator.Compare(a, b);
                }
                return c != 0 ? c : a.doc.CompareTo(b.doc);
            });
            return new Hits(Reader, collector.Hits.OrderBy(hit => hit, order).ToList());
        }

        public abstract void Close();

        /// <summary>Keeps every hit whose bit is set (every hit without bits).</summary>
        private sealed class HitCollector : L48Search.ICollector
        {
            internal readonly List<ScoreDoc> Hits = new List<ScoreDoc>();
            private readonly BitArray bits;
            private L48Search.Scorer scorer;
            private int docBase;

            internal HitCollector(BitArray bits)
            {
                this.bits = bits;
            }

            public bool AcceptsDocsOutOfOrder
            {
                get
                {
                    return true;
                }
            }

            public void SetScorer(L48Search.Scorer scorer)
            {
                this.scorer = scorer;
            }

            public void SetNextReader(L48Index.AtomicReaderContext context)
            {
                docBase = context.DocBase;
            }

            public void Collect(int doc)
            {
                doc += docBase;
                if (bits == null || (doc < bits.Length && bits[doc]))
                {
                    Hits.Add(new ScoreDoc(doc, scorer.GetScore()));
                }
            }
        }
    }
}
