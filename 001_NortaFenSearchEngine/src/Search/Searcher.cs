/*
 * Creates the query object for one named schema entry. The two-argument constructor rejects a null
 * or empty name, records whether parallel search is wanted, and loads the entry from Schemaer; the
 * single-argument constructor passes parallel as false.
 */
using System.Collections.Concurrent;

using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.Highlight;

using NortaFen.SearchEngine.Schema;
using NortaFen.SearchEngine.Utils;

namespace NortaFen.SearchEngine.Search
{
    /// <summary>
    /// 搜索引擎查询对象
    /// </summary>
    public sealed class Searcher : SearcherBase
    {
        /// <summary>
        /// 结构体名称构建默认(单线程)的搜索引擎查询对象
        /// </summary>
        /// <param name="entryName"></param>
        public Searcher(string entryName)
            : this(entryName, false)
        {
        }

        /// <summary>
        /// 构建搜索引擎查询对象
        /// </summary>
        /// <param name="entryName">结构体名称</param>
        /// <param name="parallel">是否使用并行搜索</param>
        public Searcher(string entryName, bool parallel)
        {
            if (string.IsNullOrEmpty(entryName))
            {
                throw new SchemaEntryNameEmptyException();
            }
            this.parallel = parallel;
            // The lookup runs only after the name check, so an empty name never reaches
            // Schemaer.GetEntry.
            SchemaEntry = Schemaer.GetEntry(entryName);
        }
    }
}
