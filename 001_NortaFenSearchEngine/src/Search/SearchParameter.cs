/*
 * Carries the inputs of one search: the main and synonym query strings, extra field:keyword
 * queries, paging, sort order, a range filter, field match filters, the fields to search and flags
 * such as fuzzy matching and the default AND operator. The nested ExQueries, ResultFilter and
 * ResultSort classes are plain holders used by these properties. Setters store values unchanged,
 * and any checking is left to the code that consumes the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace NortaFen.SearchEngine.Search
{
    /// <summary>索引参数类，用以声明索引的各种参数。<seealso cref="NortaFen.SearchEngine.Search.Searcher"/></summary>
    [Serializable]
    [DebuggerDisplay("QueryString={queryString}; ExQueries.Count={exQueries.Count}")]
    public class SearchParameter
    {

        #region 内嵌类

        /// <summary>辅助查询集合</summary>
        [Serializable]
        public class ExQueries : CollectionBase
        {
            /// <summary>
            /// Get-only; entries are changed through Add or the inherited RemoveAt and Clear.
            /// </summary>
            public string this[int index]
            {
                get { return (string)List[index]; }
            }

            public void Add(string s)
            {
                List.Add(s);
            }

            public bool Contains(string s)
            {
                // Contains and IndexOf compare by string value, so two equal strings built
                // separately match.
                return List.Contains(s);
            }

            public int IndexOf(string s)
            {
                return List.IndexOf(s);
            }

            public string[] ToArray()
            {
                // Copies the items in list order into a new array; an empty collection gives an
                // empty array.
                string[] arr = new string[this.Count];
                for (int i = 0; i < this.Count; i++)
                {
                    arr[i] = (string)List[i];
                }
                return arr;
            }
        }

        /// <summary>搜索结果上下限筛选器</summary>
        [Serializable]
        public class ResultFilter
        {
            public ResultFilter()
            {
            }

            /// <summary>
            /// Stores the field name and bounds as given; Lower and Upper are object-typed, so
            /// nothing here ties them to the field's ValueType.
            /// </summary>
            public ResultFilter(string field, object lower, object upper)
            {
                this.field = field;
                this.lower = lower;
                this.upper = upper;
            }

            private string field;

            public string Field
            {
                get { return field; }
                set { field = value; }
            }

            private object lower;

            public object Lower
            {
                get { return lower; }
                set { lower = value; }
            }

            private object upper;

            public object Upper
            {
                get { return upper; }
                set { upper = value; }
            }

        }

        /// <summary>指定结果返回顺序</summary>
        [Serializable]
        public class ResultSort
        {
            public ResultSort()
            {
            }

            public ResultSort(string field, bool desc)
            {
                this.field = field;
                this.desc = desc;
            }

            private bool desc;

            public bool Desc
            {
                get { return desc; }
                set { desc = value; }
            }

            private string field;

            public string Field
            {
                get { return field; }
                set { field = value; }
            }

        }

        #endregion

        #region 成员

        public SearchParameter()
        {
            // The only place exQueryStrings is assigned, so ExQueryStrings is non-null for any
            // instance built with this constructor, and callers add to it instead of replacing it.
            this.exQueryStrings = new ExQueries();
        }

        private bool defaultOperatorAnd = false;

        /// <summary>是否使用and作为默认的搜索词搜索， true：“停止词”and“啥” false：“停止词” OR “啥”  ，默认为false</summary>
        public bool DefaultOperatorAnd
        {
            get { return defaultOperatorAnd; }
            set { defaultOperatorAnd = value; }
        }

        private ExQueries exQueryStrings;

        /// <summary>辅助搜索语句的集合，可以用“字段名:关键字”的形式搜索</summary>
        public ExQueries ExQueryStrings
        {
            get
            {
                return exQueryStrings;
            }
        }

        /// <summary>
        /// Null until set, as are Sort, FieldFilter, SearchFields and QueryString.
        /// </summary>
        private ResultFilter filter;

        /// <summary>查询结果筛选条件</summary>
        public ResultFilter Filter
        {
            get { return filter; }
            set { filter = value; }
        }

        /// <summary>
        /// Maps field names to strings to match; it is null by default, and the setter keeps the
        /// caller's dictionary reference, not a copy.
        /// </summary>
        private Dictionary<string, string> fieldFilter;

        /// <summary>
        /// 查询结果字段匹配过滤器
        /// </summary>
        public Dictionary<string, string> FieldFilter
        {
            get { return fieldFilter; }
            set { fieldFilter = value; }
        }

        #region 标题加权暂定方案临时加的属性
        /// <summary>
        /// Null by default; this is separate from SchemaEntry.SearchFields, which holds the
        /// configured search fields of an entry.
        /// </summary>
        private string[] _searchFields;

        /// <summary>指定检索哪些字段</summary>
        public string[] SearchFields
        {
            get { return _searchFields; }
            set { _searchFields = value; }
        }



        private int _titleAddBoost;

        /// <summary>
        /// 指定标题字段加权重
        /// </summary>
        public int TitleAddBoost
        {
            get { return _titleAddBoost; }
            set { _titleAddBoost = value; }
        }
        #endregion
        
        /// <summary>
        /// Off by default; the setter only records the flag, and the characters listed above are
        /// not filtered in this class.
        /// </summary>
        private bool ignoreSyntaxChars;

        /// <summary>设置过滤查询语句中的特殊字符，如："|^'*/\\?&amp;%@!(){}[]+=~-#:.,；、@￥…（）—【】‘’“”。，《》？：；”</summary>
        public bool IgnoreSyntaxChars
        {
            get { return ignoreSyntaxChars; }
            set { ignoreSyntaxChars = value; }
        }

        /// <summary>
        /// Starts at 1; the setter does not enforce the greater-than-zero rule from the summary, so
        /// 0 or a negative value is stored as given.
        /// </summary>
        private int pageIndex = 1;

        /// <summary>分页搜索时的当前页，页码必须大于0</summary>
        public int PageIndex
        {
            get { return pageIndex; }
            set { pageIndex = value; }
        }

        /// <summary>
        /// Defaults to 10 and is stored without a range check, like PageIndex.
        /// </summary>
        private int pageSize = 10;

        /// <summary>分页搜索时的每页结果条数</summary>
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        private string queryString;

        /// <summary>查询语句</summary>
        public string QueryString
        {
            get { return queryString; }
            set { queryString = value; }
        }

        /// <summary>
        /// Starts as an empty string, whereas QueryString starts as null.
        /// </summary>
        private string synonymQueryString = string.Empty;

        /// <summary>
        /// 同义词扩张查询语句
        /// </summary>
        public string SynonymQueryString
        {
            get { return synonymQueryString; }
            set { synonymQueryString = value; }
        }

        private bool isFuzzy;

        /// <summary>是否模糊查询</summary>
        public bool IsFuzzy
        {
            get { return isFuzzy; }
            set { isFuzzy = value; }
        }

        private ResultSort sort;

        /// <summary>查询结果的顺序</summary>
        public ResultSort Sort
        {
            get { return sort; }
            set { sort = value; }
        }

        #endregion

        #region 遗留的对象序列化方法

        /// <summary>尚未实现，调用时抛出异常</summary>
        /// <param name="s"></param>
        public static SearchParameter DecodeFromString(string s)
        {
            throw new Exception("DecodeFromString未完成");
        }

        /// <summary>尚未实现，调用时抛出异常</summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public static string EncodeToString(SearchParameter parameter)
        {
            throw new Exception("DecodeFromString未完成");
        }

        public override string ToString()
        {
            throw new Exception("ToString未完成");
        }
        #endregion
    }
}
