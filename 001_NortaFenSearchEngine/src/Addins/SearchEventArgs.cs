/*
 * Carries the state of one search to before- and after-search handlers: the searcher, query,
 * filter, sort and parameters, plus the hits and result once the search has run. All properties
 * have private setters, so a handler reads the values given at construction but cannot swap them.
 */
using System;
using Lucene.Net.Search;
using NortaFen.SearchEngine.Search;

namespace NortaFen.SearchEngine.Addins
{
    /// <summary>搜索前事件</summary>
    public delegate void BeforeSearchHandler(SearchEventArgs e);

    /// <summary>搜索后事件</summary>
    public delegate void AfterSearchHandler(SearchEventArgs e);

    /// <summary>搜索事件参数</summary>
    public class SearchEventArgs : EventArgs
    {
        /// <summary>
        /// Before-search form: chains to the full constructor with null Hits and Result.
        /// </summary>
        public SearchEventArgs(Lucene.Net.Search.Searcher searcher, Query query, Filter filter, Sort sort, SearchParameter parameter)
            : this(searcher, query, filter, sort, parameter, null, null)
        {
        }

        /// <summary>
        /// Full form, used once the search has run and its hits and result exist.
        /// </summary>
        public SearchEventArgs(Lucene.Net.Search.Searcher searcher, Query query, Filter filter, Sort sort, SearchParameter parameter, Hits hits, SearchResult result)
        {
            Searcher = searcher;
            Query = query;
            Filter = filter;
            Sort = sort;
            Parameter = parameter;
            Hits = hits;
            Result = result;
        }

        public Lucene.Net.Search.Searcher Searcher { get; private set; }
        public Query Query { get; private set; }
        public Filter Filter { get; private set; }
        public Sort Sort { get; private set; }
        public SearchParameter Parameter { get; private set; }
        /// <summary>搜索前为 null</summary>
        public Hits Hits { get; private set; }
        /// <summary>搜索前为 null</summary>
        public SearchResult Result { get; private set; }
    }
}
