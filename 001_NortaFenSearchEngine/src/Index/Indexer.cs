/*
 * Wraps one Lucene IndexModifier to add, delete and optimize documents in a file-system index
 * whose location and field layout come from a named schema entry. Each constructor resolves the
 * index directory, settles whether to create or append, and then calls Initialize to open the
 * modifier that every other instance member shares. The Add overloads build Lucene Documents from
 * either a positional object array or DataTable rows. They walk the schema entry's fields and map
 * store and index kinds through GetStoreType and GetIndexType. The DataTable overload can build a
 * batch in a RAM index and merge it in one step, and Close or Dispose flushes and releases the
 * modifier.
 */
namespace NortaFen.SearchEngine.Index
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using Lucene.Net.Analysis;
    using Lucene.Net.Documents;
    using Lucene.Net.Index;
    using Lucene.Net.Store;
    using NortaFen.SearchEngine;
    using NortaFen.SearchEngine.Schema;
    using NortaFen.SearchEngine.Utils;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Web;

    /// <summary>
    /// Indexer 类用于创建,修改,删除和优化一个索引
    /// </summary>
    public sealed class Indexer : IDisposable
    {
        /// <summary>
        /// Key passed to Schemaer.GetEntry on every SchemaEntry access, so field definitions are
        /// looked up by this name each time.
        /// </summary>
        private string entryName;
        /// <summary>
        /// Absolute directory that both constructors derive from the schema's index path, handed to
        /// FSDirectory in Initialize.
        /// </summary>
        private string path;
        /// <summary>
        /// Passed to both FSDirectory.GetDirectory and IndexModifier; true starts a new empty index
        /// at path instead of opening the existing one.
        /// </summary>
        private bool create;

        /// <summary>
        /// Set to null by Dispose(bool); Optimize checks for that, while the other members call it
        /// directly and so must not be used after Close or Dispose.
        /// </summary>
        private IndexModifier indexModifier = null;

        /// <summary>
        /// 创建一个新的索引编写器，使用指定schema文件中的Entry索引元数据，把指定文档写入到索引。
        /// </summary>
        /// <param name="entryName">Schema Entry 实体名.</param>
        /// <param name="pathname">系统目录下的目录名称或绝对路径</param>
        public Indexer(string entryName, string pathname)
        {
            this.entryName = entryName;
            // The configured path takes one of three forms, checked in order:
            // application-relative, absolute with a drive, or relative to the working directory.
            string indexPath = SchemaEntry.GetIndexPath(pathname);
            // Mapping "~/" paths needs HttpContext.Current, so this branch only works while
            // handling a web request.
            if (indexPath.StartsWith("~/"))
            {
                path = System.Web.HttpContext.Current.Server.MapPath(indexPath);
            }
            else if (indexPath.IndexOf(":\\") > 0)
            {
                // Reached when ":\" appears after the first character, e.g. "D:\Index" where
                // IndexOf returns 1; such a path is used unchanged.
                path = indexPath;
            }
            else
            {
                // Anything else, e.g. "Index\News", is resolved against the process's current
                // directory.
                path = Path.Combine(Environment.CurrentDirectory, indexPath);
            }

            // An existing index is opened for appending rather than overwritten; a new one is
            // created only when none is found at path.
            if (Lucene.Net.Index.IndexReader.IndexExists(path))
            {
                create = false;
            }
            else
            {
                create = true;
            }
            // Must run last, because it reads path, create and the schema entry set above.
            Initialize();
        }

        /// <summary>
        /// 创建一个新的索引编写器，使用指定schema文件中的Entry索引元数据，把指定文档写入到索引。
        /// </summary>
        /// <param name="entryName">SchemaEntry实体名.</param>
        /// <param name="pathname">系统目录下的目录名称或绝对路径</param>
        /// <param name="create">true-创建新索引 or false-更新已存在的索引</param>
        public Indexer(string entryName, string pathname, bool create)
        {
            // A null or empty entry name is rejected before any path resolution or schema lookup.
            if (string.IsNullOrEmpty(entryName))
            {
                throw new SchemaEntryNameEmptyException();
            }

            this.entryName = entryName;
            string indexPath = SchemaEntry.GetIndexPath(pathname);
            if (indexPath.StartsWith("~/"))
            {
                path = System.Web.HttpContext.Current.Server.MapPath(indexPath);
            }
            else if (indexPath.IndexOf(":\\") > 0)
            {
                path = indexPath;
            }
            else
            {
                path = Path.Combine(Environment.CurrentDirectory, indexPath);
            }

            // Taken from the caller without checking the directory, so true replaces whatever
            // index already exists at path.
            this.create = create;
            Initialize();
        }

        /// <summary>
        /// SchemaEntry对象.
        /// </summary>
        public SchemaEntry SchemaEntry
        {
            get
            {
                return Schemaer.GetEntry(this.entryName);
            }
        }

        /// <summary>
        ///  初始化一个索引编写对象.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void Initialize()
        {
            // Schemaer.Analyzer is also the analyzer used for the RAM batch writer in
            // Add(DataTable, ...), so both paths tokenize text the same way.
            indexModifier = new IndexModifier(FSDirectory.GetDirectory(path, create), Schemaer.Analyzer, create);
            // Caps how many terms of a single field are indexed, as configured in the schema
            // entry.
            indexModifier.SetMaxFieldLength(SchemaEntry.MaxFieldLength);
            indexModifier.SetUseCompoundFile(SchemaEntry.UseCompoundFile);
        }

        /// <summary>
        /// 优化索引
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Optimize()
        {
            if (indexModifier != null)
            {
                indexModifier.Optimize();
            }
        }

        /// <summary>
        /// 获取索引文档总数量，不包括被标记删除的索引文档
        /// </summary>
        public int GetDocumentCount()
        {
            return indexModifier.DocCount();
        }

        /// <summary>
        /// 删除索引
        /// </summary>
        /// <param name="fieldName">文档字段名</param>
        /// <param name="value">文档字段值</param>
        /// <returns>删除的记录数量</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public int Delete(string fieldName, string value)
        {
            // The Term is matched exactly without analysis, so for a tokenized field the value
            // must equal one indexed token; the return value is the number of documents removed.
            return indexModifier.DeleteDocuments(new Term(fieldName, value));
        }

        /// <summary>
        /// 根据文档Id删除一条索引记录
        /// </summary>
        /// <param name="docNum">文档Id</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Delete(int docNum)
        {
            // docNum is Lucene's internal document number, which can shift after merges or
            // Optimize, so it should come from a current reader.
            indexModifier.DeleteDocument(docNum);
        }

        /// <summary>
        /// 新增一条索引记录
        /// </summary>
        /// <param name="values">文档字段值数组或Object列表</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Add(object[] values)
        {
            // A boost of 1.0 leaves the document's score weight unchanged.
            Add(values, 1.0f);
        }

        /// <summary>
        /// 新增一条索引记录
        /// </summary>
        /// <param name="values">文档字段值数组</param>
        /// <param name="boost">文档评分权重</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Add(object[] values, float boost)
        {
            // values is positional: values[i] feeds the i-th field in SchemaEntry.Fields
            // enumeration order, so the array needs at least that many elements in the same order.
            Document doc = new Document();
            int index = 0;
            Lucene.Net.Documents.Field.Store storeType;
            Lucene.Net.Documents.Field.Index indexType;
            foreach (var item in SchemaEntry.Fields)
            {
                storeType = GetStoreType(item.Value.StoreType);
                indexType = GetIndexType(item.Value.IndexType);

                // Date values are parsed from their string form and stored as text encoded by
                // DateUtils at millisecond resolution; an unparsable string makes DateTime.Parse
                // throw before anything is added.
                if (item.Value.ValueType == FieldValueType.DateTime)
                {
                    doc.Add(new Lucene.Net.Documents.Field(item.Key, DateUtils.DateToString(DateTime.Parse(values[index].ToString()), DateUtils.Resolution.MILLISECOND), storeType, indexType));
                }
                else
                {
                    // Non-date fields here also keep term vectors with positions and offsets; the
                    // DataTable overload stores no term vectors.
                    doc.Add(new Lucene.Net.Documents.Field(item.Key, values[index].ToString(), storeType, indexType, Lucene.Net.Documents.Field.TermVector.WITH_POSITIONS_OFFSETS));
                }
                index++;
            }

            doc.SetBoost(boost);
            indexModifier.AddDocument(doc);
        }

        /// <summary>
        /// 将DataTable数据中的一行新增为一条索引记录
        /// </summary>
        /// <param name="values">DataTable数据</param>
        public void Add(DataTable values)
        {
            // Delegates with boost 1, meaning no boost is applied, and build type 1, meaning the
            // RAM batch path.
            Add(values, 1, 1);
        }

        /// <summary>
        /// 将DataTable数据中的一行新增为一条索引记录
        /// </summary>
        /// <param name="values">DataTable数据</param>
        /// <param name="boost">文档评分权重</param>
        /// <param name="indexBuildType">索引创建方式: 1-RAM方式; 2-FS (FS方式修改大量文档时，性能较低)</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Add(DataTable values, int boost, int indexBuildType)
        {
            Document doc;
            Lucene.Net.Documents.Field.Store storeType;
            Lucene.Net.Documents.Field.Index indexType;

            List<Document> docs = new List<Document>();

            // Rows are converted only when the table name equals the schema entry name; otherwise
            // docs stays empty and nothing is added.
            if (values.TableName == SchemaEntry.Name)
            {
                foreach (DataRow dr in values.Rows)
                {
                    doc = new Document();
                    foreach (var item in SchemaEntry.Fields)
                    {
                        storeType = GetStoreType(item.Value.StoreType);
                        indexType = GetIndexType(item.Value.IndexType);

                        if (item.Value.ValueType == FieldValueType.DateTime)
                        {
                            // Columns are read by the field's Name rather than by position, so
                            // column order in the table does not matter, unlike the object[]
                            // overload.
                            doc.Add(new Lucene.Net.Documents.Field(item.Key, DateUtils.DateToString(DateTime.Parse(dr[item.Value.Name].ToString()), DateUtils.Resolution.MILLISECOND), storeType, indexType));
                        }
                        else
                        {
                            doc.Add(new Lucene.Net.Documents.Field(item.Key, dr[item.Value.Name].ToString(), storeType, indexType));
                        }
                    }

                    // boost is an int, so only values of 2 or more change the score, e.g. 3
                    // becomes 3.0f; 1 or less keeps the default weight.
                    if (boost > 1)
                    {
                        doc.SetBoost(boost);
                    }
                    docs.Add(doc);
                }
            }


            // 1 : Add directly to the main RAM Directory. (default)
            // 2 : Add directly to the file system directory.
            if (indexBuildType == 2)
            {
                // Each document goes straight through the shared modifier into the on-disk index.
                foreach (Document item in docs)
                {
                    indexModifier.AddDocument(item);
                }
            }
            else
            {
                // The whole batch is built in a separate in-memory index and merged in with one
                // AddIndexes call.
                RAMDirectory ramDir = new RAMDirectory();
                // true makes a new empty in-memory index for this batch alone.
                IndexWriter iw = new IndexWriter(ramDir, Schemaer.Analyzer, true);
                foreach (Document item in docs)
                {
                    iw.AddDocument(item);
                }

                // Closing the writer first flushes its buffered documents into ramDir; AddIndexes
                // would otherwise see an incomplete index.
                iw.Close();
                indexModifier.AddIndexes(new Lucene.Net.Store.Directory[] { ramDir });
            }
        }

        /// <summary>
        /// 匹配存储类型.
        /// </summary>
        /// <param name="storeType">存储类型.</param>
        /// <returns></returns>
        private Lucene.Net.Documents.Field.Store GetStoreType(FieldStoreType storeType)
        {
            // Any value not listed falls back to storing the field.
            switch (storeType)
            {
                case FieldStoreType.Yes:
                    return Lucene.Net.Documents.Field.Store.YES;
                case FieldStoreType.No:
                    return Lucene.Net.Documents.Field.Store.NO;
                case FieldStoreType.Compress:
                    return Lucene.Net.Documents.Field.Store.COMPRESS;
                default:
                    return Lucene.Net.Documents.Field.Store.YES;
            }
        }

        /// <summary>
        /// 匹配索引类型.
        /// </summary>
        /// <param name="indexType">索引类型.</param>
        /// <returns></returns>
        private Lucene.Net.Documents.Field.Index GetIndexType(FieldIndexType indexType)
        {
            // Any value not listed falls back to indexing the whole value as a single token.
            switch (indexType)
            {
                case FieldIndexType.NO:
                    return Lucene.Net.Documents.Field.Index.NO;
                case FieldIndexType.Tokenized:
                    return Lucene.Net.Documents.Field.Index.TOKENIZED;
                case FieldIndexType.UnTokenized:
                    return Lucene.Net.Documents.Field.Index.UN_TOKENIZED;
                default:
                    return Lucene.Net.Documents.Field.Index.UN_TOKENIZED;
            }
        }

        /// <summary>
        /// 转换日期格式为字符串.
        /// </summary>
        /// <param name="date">DateTime对象.</param>
        private string DateToString(DateTime date)
        {
            return DateUtils.DateToString(date, DateUtils.Resolution.MILLISECOND);
        }

        /// <summary>
        /// 判断索引目录是否被锁定 (非文档锁定)
        /// </summary>
        /// <param name="path">索引目录</param>
        /// <returns>true-锁定 or false-未锁定</returns>
        public static bool IsLocked(string path)
        {
            // The static helpers take path as given and do not resolve it through
            // SchemaEntry.GetIndexPath like the constructors do.
            return IndexReader.IsLocked(path);
        }

        /// <summary>
        /// 确定目录是否存在索引.
        /// </summary>
        /// <param name="path">索引目录</param>
        /// <returns>true-存在 or false-不存在</returns>
        public static bool IndexExists(string path)
        {
            return IndexReader.IndexExists(path);
        }

        /// <summary>
        /// 解锁一个被锁定的索引.
        /// </summary>
        /// <param name="path">索引目录</param>
        public static void UnLock(string path)
        {
            // Opens the directory with create set to false so existing index files are kept, then
            // removes the lock; calling this while another writer is active lets two writers touch
            // the same index.
            IndexReader.Unlock(FSDirectory.GetDirectory(path, false));
        }

        /// <summary>
        /// 返回指定SchemaEntry实体对象定义的数据结构
        /// </summary>
        /// <returns>DataTable对象</returns>
        public DataTable GetEntryTableSchema()
        {
            return Schemaer.GetEntryTableSchema(this.SchemaEntry.Name);
        }

        /// <summary>
        /// 关闭索引资源
        /// </summary>
        public void Close()
        {
            Dispose(true);
        }

        /// <summary>
        /// 关闭所有索引资源
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Dispose()
        {
            // Cancels finalization before the shared release logic runs.
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// 关闭所有索引资源
        /// </summary>
        /// <param name="disposing"></param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (indexModifier != null)
                {
                    // Flush commits pending adds and deletes before Close releases the directory;
                    // nulling the field makes a repeat Close or Dispose a no-op.
                    indexModifier.Flush();
                    indexModifier.Close();
                    indexModifier = null;
                }
            }
        }
    }
}
