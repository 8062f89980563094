// Stand-in for Lucene.Net 2.x (Lucene.Net.Analysis.TokenStream), handed on to Lucene.Net 4.8 by the stub's adapters.
namespace Lucene.Net.Analysis
{
    /// <summary>
    /// A stream of tokens, read with Next until it returns null.
    /// </summary>
    public abstract class TokenStream
    {
        /// <summary>Returns the next token, or null at the end of the stream.</summary>
        public abstract Token Next();

        public virtual void Close()
        {
        }
    }
}
