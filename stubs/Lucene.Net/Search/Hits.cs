// Stand-in for Lucene.Net 2.x (Lucene.Net.Search.Hits), reading documents from a Lucene.Net 4.8 reader.
extern alias LN48;

using System.Collections.Generic;
using Lucene.Net.Documents;
using L48Index = LN48::Lucene.Net.Index;

namespace Lucene.Net.Search
{
    /// <summary>
    /// The sorted hits of a search. Documents are read from the searcher, so it must still be
    /// open. As in 2.x, scores are divided by the top score when that is above 1.
    /// </summary>
    public sealed class Hits
    {
        private readonly L48Index.IndexReader reader;
        private readonly List<ScoreDoc> hits;
        private readonly float scoreNorm = 1.0f;

        internal Hits(L48Index.IndexReader reader, List<ScoreDoc> hits)
        {
            this.reader = reader;
            this.hits = hits;
            float maxScore = 0f;
            foreach (ScoreDoc hit in hits)
            {
                if (hit.score > maxScore)
                {
                    maxScore = hit.score;
                }
            }
            if (maxScore > 1.0f)
            {
                scoreNorm = 1.0f / maxScore;
            }
        }

        public int Length()
        {
            return hits.Count;
        }

        /// <summary>The stored fields of the n-th hit.</summary>
        public Document Doc(int n)
        {
            return Document.FromLucene48(reader.Document(hits[n].doc));
        }

        public int Id(int n)
        {
            return hits[n].doc;
        }

        public float Score(int n)
        {
            return hits[n].score * scoreNorm;
        }
    }
}
