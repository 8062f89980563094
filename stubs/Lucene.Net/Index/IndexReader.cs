// Stand-in for Lucene.Net 2.x (Lucene.Net.Index.IndexReader), handed on to a Lucene.Net 4.8 IndexReader.
extern alias LN48;

using L48Index = LN48::Lucene.Net.Index;
using Lucene.Net.Store;

namespace Lucene.Net.Index
{
    /// <summary>
    /// Read access to an index. Instances are made by the searchers and handed to filters and
    /// sort comparators; document numbers are those of the whole searcher.
    /// </summary>
    public class IndexReader
    {
        internal readonly L48Index.IndexReader Lucene48;

        internal IndexReader(L48Index.IndexReader reader)
        {
            Lucene48 = reader;
        }

        public static bool IndexExists(string directory)
        {
            return System.IO.Directory.Exists(directory) && IndexExists(FSDirectory.GetDirectory(directory, false));
        }

        public static bool IndexExists(Directory directory)
        {
            return L48Index.DirectoryReader.IndexExists(directory.Lucene48);
        }

        public static bool IsLocked(string directory)
        {
            return L48Index.IndexWriter.IsLocked(FSDirectory.GetDirectory(directory, false).Lucene48);
        }

        /// <summary>Removes the write lock, whoever holds it.</summary>
        public static void Unlock(Directory directory)
        {
            L48Index.IndexWriter.Unlock(directory.Lucene48);
        }

        /// <summary>One more than the largest document number, deleted documents included.</summary>
        public int MaxDoc()
        {
            return Lucene48.MaxDoc;
        }

        public TermEnum Terms(Term t)
        {
            return new TermEnum(Lucene48, t);
        }

        public TermDocs TermDocs()
        {
            return new TermDocs(Lucene48);
        }
    }
}
