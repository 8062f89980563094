// Stand-in for Lucene.Net 2.x (Lucene.Net.Index.IndexWriter), handed on to Lucene.Net 4.8's IndexWriter.
extern alias LN48;

using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Store;
using L48Index = LN48::Lucene.Net.Index;
using LN48::Lucene.Net.Util;

namespace Lucene.Net.Index
{
    /// <summary>
    /// Adds documents to an index. As in 2.x, only the first 10,000 terms of a field are indexed
    /// unless IndexModifier.SetMaxFieldLength says otherwise.
    /// </summary>
    public class IndexWriter
    {
        internal const int DEFAULT_MAX_FIELD_LENGTH = 10000;

        internal readonly L48Index.IndexWriter Lucene48;
        internal readonly Lucene48Analyzer Analyzer;

        /// <summary>Opens the index; with create true a new empty index is written at once.</summary>
        public IndexWriter(Directory d, Analyzer a, bool create)
        {
            Analyzer = new Lucene48Analyzer(a, DEFAULT_MAX_FIELD_LENGTH);
            L48Index.IndexWriterConfig config = new L48Index.IndexWriterConfig(LuceneVersion.LUCENE_48, Analyzer);
            config.OpenMode = create ? L48Index.OpenMode.CREATE : L48Index.OpenMode.APPEND;
            // Merges run in the calling thread, so a reader taken from the writer keeps its
            // segments until the next change.
            config.MergeScheduler = new L48Index.SerialMergeScheduler();
            Lucene48 = new L48Index.IndexWriter(d.Lucene48, config);
            if (create)
            {
                Lucene48.Commit();
            }
        }

        public void AddDocument(Document doc)
        {
            Lucene48.AddDocument(doc.ToLucene48());
        }

        /// <summary>Commits and closes the index.</summary>
        public void Close()
        {
            Lucene48.Dispose();
            Analyzer.Dispose();
        }
    }
}
