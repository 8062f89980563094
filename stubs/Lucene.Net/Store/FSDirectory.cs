// Stand-in for Lucene.Net 2.x (Lucene.Net.Store.FSDirectory), handed on to Lucene.Net 4.8's FSDirectory.
extern alias LN48;

using System.IO;
using L48Index = LN48::Lucene.Net.Index;
using L48Store = LN48::Lucene.Net.Store;
using LN48::Lucene.Net.Util;

namespace Lucene.Net.Store
{
    /// <summary>
    /// An index in a file system folder. As in 2.x, the write lock is a file (write.lock) in the
    /// index folder, so a lock left by a stopped process stays until it is unlocked.
    /// </summary>
    public class FSDirectory : Directory
    {
        /// <summary>2.x's default lock folder. Lucene.Net 4.8 keeps the lock in the index folder.</summary>
        public static readonly string LOCK_DIR = Path.GetTempPath();

        private FSDirectory(L48Store.Directory directory)
            : base(directory)
        {
        }

        /// <summary>
        /// Opens the folder. With create true the folder is made if needed and any index in it
        /// is replaced by an empty one.
        /// </summary>
        public static FSDirectory GetDirectory(string path, bool create)
        {
            DirectoryInfo folder = new DirectoryInfo(path);
            FSDirectory directory = new FSDirectory(L48Store.FSDirectory.Open(folder, new L48Store.SimpleFSLockFactory(folder)));
            if (create)
            {
                L48Index.IndexWriterConfig config = new L48Index.IndexWriterConfig(LuceneVersion.LUCENE_48, null);
                config.OpenMode = L48Index.OpenMode.CREATE;
                new L48Index.IndexWriter(directory.Lucene48, config).Dispose();
            }
            return directory;
        }
    }
}
