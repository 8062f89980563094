// Stand-in for Lucene.Net 2.x (Lucene.Net.Analysis.Standard.StandardAnalyzer), handed on to Lucene.Net 4.8's StandardAnalyzer.
extern alias LN48;

using System.IO;
using L48Standard = LN48::Lucene.Net.Analysis.Standard;
using LN48::Lucene.Net.Util;

namespace Lucene.Net.Analysis.Standard
{
    /// <summary>
    /// Lucene.Net 4.8's StandardAnalyzer: standard tokenizer, lowercase, English stop words.
    /// </summary>
    public class StandardAnalyzer : Analyzer
    {
        public override TokenStream TokenStream(string fieldName, TextReader reader)
        {
            // A 4.8 analyzer per stream, so a stream left open never blocks the next one.
            L48Standard.StandardAnalyzer analyzer = new L48Standard.StandardAnalyzer(LuceneVersion.LUCENE_48);
            return new Lucene2TokenStream(analyzer, analyzer.GetTokenStream(fieldName, reader));
        }
    }
}
