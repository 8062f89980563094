// Stand-in for Lucene.Net 2.x (Lucene.Net.Analysis.Token), handed on to Lucene.Net 4.8 by the stub's adapters.
namespace Lucene.Net.Analysis
{
    /// <summary>
    /// One token: its text, its character offsets in the source text and its position increment.
    /// </summary>
    public class Token
    {
        private string termText;
        private int startOffset;
        private int endOffset;
        private int positionIncrement = 1;

        public Token(string text, int start, int end)
        {
            termText = text;
            startOffset = start;
            endOffset = end;
        }

        public string TermText()
        {
            return termText;
        }

        public int StartOffset()
        {
            return startOffset;
        }

        public int EndOffset()
        {
            return endOffset;
        }

        public void SetPositionIncrement(int positionIncrement)
        {
            this.positionIncrement = positionIncrement;
        }

        public int GetPositionIncrement()
        {
            return positionIncrement;
        }
    }
}
