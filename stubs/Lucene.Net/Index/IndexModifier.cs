// Stand-in for Lucene.Net 2.x (Lucene.Net.Index.IndexModifier), handed on to Lucene.Net 4.8's IndexWriter.
extern alias LN48;

using System.Linq;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Store;
using L48Index = LN48::Lucene.Net.Index;

namespace Lucene.Net.Index
{
    /// <summary>
    /// Adds and deletes documents of one index. Changes reach the directory on Flush or Close.
    /// Document numbers and counts are those of the index with all changes so far applied.
    /// </summary>
    public class IndexModifier
    {
        private readonly IndexWriter writer;

        public IndexModifier(Directory directory, Analyzer analyzer, bool create)
        {
            writer = new IndexWriter(directory, analyzer, create);
        }

        /// <summary>Terms of a field beyond this count are not indexed.</summary>
        public void SetMaxFieldLength(int maxFieldLength)
        {
            writer.Analyzer.MaxTokens = maxFieldLength;
        }

        public void SetUseCompoundFile(bool useCompoundFile)
        {
            writer.Lucene48.Config.UseCompoundFile = useCompoundFile;
        }

        /// <summary>Merges the index into one segment.</summary>
        public void Optimize()
        {
            writer.Lucene48.ForceMerge(1);
        }

        /// <summary>Number of live documents.</summary>
        public int DocCount()
        {
            using (L48Index.DirectoryReader reader = L48Index.DirectoryReader.Open(writer.Lucene48, true))
            {
                return reader.NumDocs;
            }
        }

        /// <summary>Deletes the documents holding the term and returns how many they were.</summary>
        public int DeleteDocuments(Term term)
        {
            int count = 0;
            using (L48Index.DirectoryReader reader = L48Index.DirectoryReader.Open(writer.Lucene48, true))
            {
                TermDocs termDocs = new IndexReader(reader).TermDocs();
                termDocs.Seek(term);
                while (termDocs.Next())
                {
                    count++;
                }
            }
            writer.Lucene48.DeleteDocuments(term.ToLucene48());
            return count;
        }

        /// <summary>Deletes a document by its number in the index as it stands now.</summary>
        public void DeleteDocument(int docNum)
        {
            // Commit first, so that no merge follows the reader below and its numbers stay valid.
            writer.Lucene48.Commit();
            using (L48Index.DirectoryReader reader = L48Index.DirectoryReader.Open(writer.Lucene48, true))
            {
                writer.Lucene48.TryDeleteDocument(reader, docNum);
            }
        }

        public void AddDocument(Document doc)
        {
            writer.AddDocument(doc);
        }

        /// <summary>Adds the documents of other indexes, which must not be open for writing.</summary>
        public void AddIndexes(Directory[] dirs)
        {
            writer.Lucene48.AddIndexes(dirs.Select(d => d.Lucene48).ToArray());
        }

        /// <summary>Commits the changes so far.</summary>
        public void Flush()
        {
            writer.Lucene48.Commit();
        }

        /// <summary>Commits and closes the index.</summary>
        public void Close()
        {
            writer.Close();
        }
    }
}
