/*
 * Runs Lucene.Net searches over the one or more index directories listed by a SchemaEntry. Each
 * public Search overload packs its arguments into a SearchParameter and passes it to
 * Search(SearchParameter). That method stores it in the SearchParameter property before anything
 * else, because GetQuery, GetSort and GetFilter read that shared property instead of taking
 * arguments. Each call opens a new MultiSearcher through GetSearcher and closes it in a finally
 * block. BeforeSearch is raised once the query, sort and filter are built, and AfterSearch once
 * the result exists. SearchByInfoId is a separate exact lookup on the InfoId field that raises no
 * events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Diagnostics;
using LN=Lucene.Net;
using Lucene.Net.Search;
using Lucene.Net.Index;
using Lucene.Net.Analysis;
using Lucene.Net.Store;

using NortaFen.WordSegment;

using NortaFen.SearchEngine.Schema;
using NortaFen.SearchEngine.Index;
using NortaFen.SearchEngine.Addins;
using NortaFen.SearchEngine.Utils;


namespace NortaFen.SearchEngine.Search
{
    /// <summary>
    /// 查询 的摘要说明
    /// </summary>
    public abstract class SearcherBase : MarshalByRefObject
    {
        /// <summary>
        /// Read only by GetSearcher, and only when the schema has more than one index path; when
        /// true it builds a ParallelMultiSearcher instead of a MultiSearcher. Nothing in this class
        /// sets it, so it is false unless a subclass changes it.
        /// </summary>
        protected bool parallel = false;
        /// <summary>
        /// Holds the parameters of the most recent Search(SearchParameter) call, which overwrites
        /// it; SearchInResult reuses whatever is stored here.
        /// </summary>
        private SearchParameter parameter;
        public SearchParameter SearchParameter
        {
            get { return parameter; }
            set { parameter = value; }
        }

        /// <summary>
        /// Must be set before any search: it supplies the default search fields, the field types
        /// GetSort needs and the IndexPaths GetSearcher opens.
        /// </summary>
        private SchemaEntry schemaEntry;
        public SchemaEntry SchemaEntry
        {
            get { return schemaEntry; }
            set { schemaEntry = value; }
        }

        #region Event
        /// <summary>
        /// 搜索事件
        /// </summary>
        public event BeforeSearchHandler BeforeSearch;

        /// <summary>
        /// 搜索后事件
        /// </summary>
        public event AfterSearchHandler AfterSearch;

        private void OnBeforeSearch(SearchEventArgs e)
        {
            if (BeforeSearch != null)
            {
                BeforeSearch(e);
            }
        }

        /// <summary>
        /// Raised before the finally block closes the searcher, so handlers still receive an open
        /// searcher along with the hits and result.
        /// </summary>
        private void OnAfterSearch(SearchEventArgs e)
        {
            if (AfterSearch != null)
            {
                AfterSearch(e);
            }
        }
        #endregion

        /// <summary>
        /// 在结果集内搜索.
        /// </summary>
        /// <param name="queryString">搜索条件</param>
        /// <returns></returns>
        public SearchResult SearchInResult(string queryString)
        {
            // Reuses the stored parameter object and changes it in place, so the sort, filter,
            // page, field list and field filters of the previous search carry over. Only
            // QueryString is replaced, and the new text is appended to ExQueryStrings, so that
            // list grows with each chained call.
            SearchParameter param = this.SearchParameter;
            if (param == null)
            {
                param = new SearchParameter();
            }
            param.QueryString = queryString;
            param.ExQueryStrings.Add(queryString);
            return Search(param);
        }

        /// <summary>
        /// 使用默认排序方式
        /// </summary>
        /// <param name="queryString"></param>
        /// <returns></returns>
        public SearchResult Search(string queryString)
        {
            // Every overload below starts from a new SearchParameter, so nothing from earlier
            // searches carries over, and ExQueryStrings holds only this query.
            SearchParameter param = new SearchParameter();
            param.QueryString = queryString;
            param.ExQueryStrings.Clear();
            param.ExQueryStrings.Add(queryString);
            return Search(param);
        }

        /// <summary>
        /// 使用指定页码
        /// </summary>
        /// <param name="queryString"></param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public SearchResult Search(string queryString, int pageIndex)
        {
            SearchParameter param = new SearchParameter();
            param.QueryString = queryString;
            param.PageIndex = pageIndex;
            param.ExQueryStrings.Clear();
            param.ExQueryStrings.Add(queryString);
            return Search(param);
        }

        /// <summary>
        /// 指定排序方式
        /// </summary>
        /// <param name="queryString"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public SearchResult Search(string queryString, SearchParameter.ResultSort sort)
        {

            SearchParameter param = new SearchParameter();
            param.Sort = sort;
            // Unlike Search(string), this overload sets the page to 1 explicitly instead of
            // leaving the SearchParameter default.
            param.PageIndex = 1;
            param.QueryString = queryString;
            param.ExQueryStrings.Clear();
            param.ExQueryStrings.Add(queryString);
            return Search(param);
        }

        /// <summary>
        /// 指定排序方式和页码
        /// </summary>
        /// <param name="queryString"></param>
        /// <param name="sort"></param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public SearchResult Search(string queryString, SearchParameter.ResultSort sort, int pageIndex)
        {
            SearchParameter param = new SearchParameter();
            param.Sort = sort;
            param.QueryString = queryString;
            param.PageIndex = pageIndex;
            param.ExQueryStrings.Clear();
            param.ExQueryStrings.Add(queryString);
            return Search(param);
        }

        /// <summary>
        /// 过滤结果集
        /// </summary>
        /// <param name="queryString"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public SearchResult Search(string queryString, SearchParameter.ResultFilter filter)
        {
            SearchParameter param = new SearchParameter();
            param.Filter = filter;
            param.QueryString = queryString;
            param.PageIndex = 1;
            param.ExQueryStrings.Clear();
            param.ExQueryStrings.Add(queryString);
            return Search(param);
        }

        /// <summary>
        /// 指定页码页码和过滤结果集
        /// </summary>
        /// <param name="queryString"></param>
        /// <param name="filter"></param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public SearchResult Search(string queryString, SearchParameter.ResultFilter filter, int pageIndex)
        {
            SearchParameter param = new SearchParameter();
            param.Filter = filter;
            param.QueryString = queryString;
            param.PageIndex = pageIndex;
            param.ExQueryStrings.Clear();
            param.ExQueryStrings.Add(queryString);
            return Search(param);
        }

        /// <summary>
        /// 全功能接口
        /// </summary>
        /// <param name="queryString"></param>
        /// <param name="sort"></param>
        /// <param name="filter"></param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public SearchResult Search(string queryString, SearchParameter.ResultSort sort, SearchParameter.ResultFilter filter, int pageIndex)
        {
            SearchParameter param = new SearchParameter();
            param.Sort = sort;
            param.Filter = filter;
            param.QueryString = queryString;
            param.PageIndex = pageIndex;
            param.ExQueryStrings.Clear();
            param.ExQueryStrings.Add(queryString);

            return Search(param);
        }

        /// <summary>
        /// 根据Id 获取信息.
        /// </summary>
        /// <param name="infoid"></param>
        /// <returns></returns>
        public SearchResult SearchByInfoId(int infoid)
        {

            // Timing covers opening the indexes and running the query. The result is built with
            // the overload that takes no SearchParameter.
            Stopwatch sw = new Stopwatch();
            MultiSearcher searcher = null;
            try
            {
                sw.Start();

                searcher = GetSearcher();

                // The id is matched as the exact indexed text, e.g. 42 becomes the term "42" in
                // field InfoId; the empty Sort orders hits by relevance.
                Query query = new TermQuery(new Term("InfoId", infoid.ToString()));
                Hits hits = searcher.Search(query, new Sort());

                sw.Stop();
                return new SearchResult(hits, query, SchemaEntry, sw.Elapsed);

            }
            catch { }
            finally
            {
                // Reached on success and on failure; any exception in the try block is swallowed,
                // so callers receive null instead of an error.
                if (searcher != null) searcher.Close();
            }
            return null;
        }

        /// <summary>
        /// 搜索指定条件
        /// </summary>
        /// <param name="parameter">搜索参数</param>
        /// <returns></returns>
        public SearchResult Search(SearchParameter parameter)
        {
            // Must come first: GetQuery, GetSort and GetFilter read this property, not the
            // argument.
            SearchParameter = parameter;

            Stopwatch sw = new Stopwatch();
            // Started before the indexes are opened, so the elapsed time includes opening them,
            // building the query and running BeforeSearch handlers, but not building the result or
            // AfterSearch handlers.
            sw.Start();

            MultiSearcher searcher = null;
            try
            {
                searcher = GetSearcher();
                Query query = GetQuery();
                Sort sort = GetSort();
                Filter filter = GetFilter();
                SearchEventArgs beforeSearchArgs = new SearchEventArgs(searcher, query, filter, sort,parameter);
                OnBeforeSearch(beforeSearchArgs);

                Hits hits = GetHits(searcher, query, filter, sort);

                sw.Stop();
                SearchResult result = new SearchResult(hits, query, SchemaEntry, parameter, sw.Elapsed);
                SearchEventArgs afterSearchArgs = new SearchEventArgs(searcher, query, filter, sort, parameter, hits, result);
                OnAfterSearch(afterSearchArgs);

                return result;
            }
            catch (Exception ex)
            {
                // Any failure, including one thrown by an event handler, is rethrown as
                // SchemaException carrying only the original message.
                throw new SchemaException(ex.Message);
            }
            finally
            {
                // Closing the MultiSearcher also closes the IndexSearchers that GetSearcher
                // wrapped inside it.
                if (searcher != null) searcher.Close();
            }
        }


        /// <summary>
        /// Chooses the Lucene overload based on whether GetFilter produced a range filter (filter
        /// is null when none was requested).
        /// </summary>
        private Hits GetHits(LN.Search.Searcher searcher, Query query, Filter filter, Sort sort)
        {

            if (filter != null)
            {
                return searcher.Search(query, filter, sort);
            }
            else
            {
                return searcher.Search(query, sort);
            }
        }

        private Query GetQuery()
        {
            // The schema's default field list applies unless the caller supplied its own non-null
            // SearchFields.
            string[] searchFields = SchemaEntry.SearchFields;

            if (this.SearchParameter.SearchFields != null)
            {
                searchFields = this.SearchParameter.SearchFields;
            }

            BooleanQuery bq = new BooleanQuery();


            // A query shorter than two characters is not segmented: its text becomes one
            // single-term PhraseQuery per field, joined with SHOULD so that a match in any field
            // is enough.
            if (this.SearchParameter.QueryString.Length < 2)
            {
                // 单字
                foreach (var item in searchFields)
                {
                    PhraseQuery pq = new PhraseQuery();
                    pq.SetSlop(1);
                    pq.Add(new Term(item, this.SearchParameter.QueryString));
                    bq.Add(pq, BooleanClause.Occur.SHOULD);
                }
            }
            else
            {
                // 分词.
                WordSegmentV1 ws = new WordSegmentV1();
                // Longer text is lowercased and split into words by the segmenter. Each word that
                // is not a stopword adds one PhraseQuery per field, e.g. two kept words over three
                // fields give six SHOULD clauses. If every word is a stopword and there are no
                // field filters, the BooleanQuery has no clauses and matches nothing.
                var segstrs = ws.Segment(this.SearchParameter.QueryString.ToLower());

                foreach (string word in segstrs.ToArray())
                {
                    //去除停用字
                    if (CommonUtils.IsStopword(word)) continue;

                    foreach (var item in searchFields)
                    {
                        PhraseQuery pq = new PhraseQuery();
                        pq.SetSlop(10);

                        pq.Add(new Term(item, word));
                        bq.Add(pq, BooleanClause.Occur.SHOULD);
                    }
                }
            }


            //must 与语句
            if (this.SearchParameter.FieldFilter != null)
            {
                // Each FieldFilter entry becomes a required (MUST) clause matched as an exact
                // term, with no lowercasing or segmentation. Once any MUST clause is present,
                // Lucene treats the SHOULD text clauses as optional and uses them only for
                // scoring.
                foreach (var item in this.SearchParameter.FieldFilter)
                {
                    BooleanQuery sbq = new BooleanQuery();

                    // 过滤属性语句 属性字段限定值
                    if (item.Value.IndexOf(",") > 0)
                    {
                        // A value with a comma after its first character is treated as a list. For
                        // example, "red,blue" becomes red OR blue, wrapped as one MUST clause;
                        // empty pieces are dropped. A value that starts with a comma goes to the
                        // single-term branch unchanged.
                        foreach (var subitem in item.Value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            var tq = new TermQuery(new Term(item.Key, subitem));
                            sbq.Add(tq, BooleanClause.Occur.SHOULD);
                        }

                        bq.Add(sbq, BooleanClause.Occur.MUST);
                    }
                    else
                    {
                        var tq = new TermQuery(new Term(item.Key, item.Value));
                        bq.Add(tq, BooleanClause.Occur.MUST);

                    }


                }
            }

            return bq;
        }

        private Sort GetSort()
        {
            // With no requested sort, this empty Sort leaves the hits in relevance order.
            Sort sort = new Sort();

            if (this.SearchParameter.Sort != null)
            {
                // The schema's type for the field decides how Lucene compares values: float, int,
                // a date comparator, or plain string for every other type. Desc reverses the
                // order.
                Field sortfield = this.SchemaEntry.GetField(this.SearchParameter.Sort.Field);
                if (sortfield.ValueType == FieldValueType.Float)
                {
                    sort = new Sort(new SortField(this.SearchParameter.Sort.Field, SortField.FLOAT, this.SearchParameter.Sort.Desc));
                }
                else if (sortfield.ValueType == FieldValueType.Integer)
                {
                    sort = new Sort(new SortField(this.SearchParameter.Sort.Field, SortField.INT, this.SearchParameter.Sort.Desc));
                }
                else if (sortfield.ValueType == FieldValueType.DateTime)
                {
                    sort = new Sort(new SortField(this.SearchParameter.Sort.Field, new DateSortComparatorSource(), this.SearchParameter.Sort.Desc));
                }
                else
                {
                    sort = new Sort(new SortField(this.SearchParameter.Sort.Field, SortField.STRING, this.SearchParameter.Sort.Desc));
                }
            }

            return sort;
        }

        private Filter GetFilter()
        {

            Filter filter = null;

            if (this.SearchParameter.Filter != null)
            {
                // Both bounds are inclusive and are turned into strings with ToString, so they are
                // compared as index term text.
                filter = new RangeFilter(this.SearchParameter.Filter.Field, this.SearchParameter.Filter.Lower.ToString(), this.SearchParameter.Filter.Upper.ToString(), true, true);
            }

            return filter;
        }

        private MultiSearcher GetSearcher()
        {
            MultiSearcher searcher = null;

            //定义索引列表
            if (this.SchemaEntry.IndexPaths.Count > 1)
            {
                List<Searchable> searchables = new List<Searchable>();
                foreach (string indexPath in this.SchemaEntry.IndexPaths.Values)
                {
                    //文件检验
                    if (System.IO.Directory.Exists(indexPath) && IndexReader.IndexExists(FSDirectory.GetDirectory(indexPath, false)))
                    {
                        searchables.Add(new IndexSearcher(FSDirectory.GetDirectory(indexPath, false)));
                    }
                }

                if (parallel)
                {
                    searcher = new ParallelMultiSearcher(searchables.ToArray());
                }
                else
                {
                    searcher = new MultiSearcher(searchables.ToArray());
                }

            }
            else if (this.SchemaEntry.IndexPaths.Count == 1)
            {

                foreach (string directory in this.SchemaEntry.IndexPaths.Values)
                {
                    // The single index is still wrapped in a MultiSearcher, so callers always work
                    // with the same searcher type.
                    searcher = new MultiSearcher(new Searchable[] { new IndexSearcher(FSDirectory.GetDirectory(directory, false)) });
                }
            }
            else
            {
                throw new IndexException("没有任何可用的索引,搜索需要至少一个的索引.");
            }

            return searcher;
        }

    }
}
