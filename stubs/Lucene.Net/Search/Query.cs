// Stand-in for Lucene.Net 2.x (Lucene.Net.Search queries), handed on to Lucene.Net 4.8 queries.
extern alias LN48;

using Lucene.Net.Index;
using L48Search = LN48::Lucene.Net.Search;

namespace Lucene.Net.Search
{
    /// <summary>
    /// A query; each one builds its Lucene.Net 4.8 query as it goes.
    /// </summary>
    public abstract class Query
    {
        internal abstract L48Search.Query Lucene48 { get; }

        /// <summary>The query in query syntax, e.g. <c>+InfoId:42 (Title:"word"~10 Content:"word"~10)</c>.</summary>
        public override string ToString()
        {
            return Lucene48.ToString();
        }
    }

    public class TermQuery : Query
    {
        private readonly L48Search.TermQuery query;

        public TermQuery(Term t)
        {
            query = new L48Search.TermQuery(t.ToLucene48());
        }

        internal override L48Search.Query Lucene48
        {
            get
            {
                return query;
            }
        }
    }

    public class PhraseQuery : Query
    {
        private readonly L48Search.PhraseQuery query = new L48Search.PhraseQuery();

        public void SetSlop(int s)
        {
            query.Slop = s;
        }

        /// <summary>Adds a term at the next position; all terms must be of one field.</summary>
        public void Add(Term term)
        {
            query.Add(term.ToLucene48());
        }

        internal override L48Search.Query Lucene48
        {
            get
            {
                return query;
            }
        }
    }

    public class BooleanQuery : Query
    {
        private readonly L48Search.BooleanQuery query = new L48Search.BooleanQuery();

        /// <summary>Adds a clause; more than 1024 clauses throw, as in 2.x.</summary>
        public void Add(Query query, BooleanClause.Occur occur)
        {
            this.query.Add(query.Lucene48, occur == BooleanClause.Occur.MUST ? L48Search.Occur.MUST : L48Search.Occur.SHOULD);
        }

        internal override L48Search.Query Lucene48
        {
            get
            {
                return query;
            }
        }
    }

    public class BooleanClause
    {
        public enum Occur
        {
            MUST,
            SHOULD
        }
    }
}
