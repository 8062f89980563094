// Stand-in for Lucene.Net 2.x (Lucene.Net.Analysis.Analyzer), handed on to Lucene.Net 4.8 by the stub's adapters.
using System.IO;

namespace Lucene.Net.Analysis
{
    /// <summary>
    /// Turns the text of a field into a TokenStream. Lucene48Analyzer adapts it for Lucene.Net 4.8.
    /// </summary>
    public abstract class Analyzer
    {
        public abstract TokenStream TokenStream(string fieldName, TextReader reader);
    }
}
