// Stand-in for Lucene.Net 2.x (Lucene.Net.Highlight), handed on to Lucene.Net 4.8's Highlighter.
extern alias LN48;

using Lucene.Net.Analysis;
using Lucene.Net.Search;
using L48Highlight = LN48::Lucene.Net.Search.Highlight;

namespace Lucene.Net.Highlight
{
    /// <summary>
    /// Marks up the query terms in a text through a Formatter.
    /// </summary>
    public interface Formatter
    {
        string HighlightTerm(string originalText, TokenGroup tokenGroup);
    }

    /// <summary>
    /// One token, or several overlapping tokens, of the text being highlighted.
    /// </summary>
    public class TokenGroup
    {
        private readonly L48Highlight.TokenGroup group;

        internal TokenGroup(L48Highlight.TokenGroup group)
        {
            this.group = group;
        }

        public float GetTotalScore()
        {
            return group.TotalScore;
        }
    }

    /// <summary>
    /// Scores tokens by the terms of a query, whatever their field, as 2.x's QueryScorer did
    /// (Lucene.Net 4.8's QueryTermScorer).
    /// </summary>
    public class QueryScorer
    {
        internal readonly L48Highlight.QueryTermScorer Lucene48;

        public QueryScorer(Query query)
        {
            Lucene48 = new L48Highlight.QueryTermScorer(query.Lucene48);
        }
    }

    /// <summary>
    /// Cuts the text into fragments of about fragmentSize characters.
    /// </summary>
    public class SimpleFragmenter
    {
        internal readonly L48Highlight.SimpleFragmenter Lucene48;

        public SimpleFragmenter(int fragmentSize)
        {
            Lucene48 = new L48Highlight.SimpleFragmenter(fragmentSize);
        }
    }

    public class Highlighter
    {
        private readonly L48Highlight.Highlighter highlighter;

        public Highlighter(Formatter formatter, QueryScorer scorer)
        {
            highlighter = new L48Highlight.Highlighter(new FormatterAdapter(formatter), scorer.Lucene48);
        }

        public void SetTextFragmenter(SimpleFragmenter fragmenter)
        {
            highlighter.TextFragmenter = fragmenter.Lucene48;
        }

        /// <summary>
        /// The best scoring fragments of text, joined by separator; empty when no token scores.
        /// The token stream must be of this text, and it is closed afterwards.
        /// </summary>
        public string GetBestFragments(TokenStream tokenStream, string text, int maxNumFragments, string separator)
        {
            return highlighter.GetBestFragments(new Lucene48TokenStream(tokenStream), text, maxNumFragments, separator);
        }

        private sealed class FormatterAdapter : L48Highlight.IFormatter
        {
            private readonly Formatter formatter;

            internal FormatterAdapter(Formatter formatter)
            {
                this.formatter = formatter;
            }

            public string HighlightTerm(string originalText, L48Highlight.TokenGroup tokenGroup)
            {
                return formatter.HighlightTerm(originalText, new TokenGroup(tokenGroup));
            }
        }
    }
}
