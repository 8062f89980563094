/*
 * Runs the search results page. On the first GET it reads the keyword, site, field, date, sort,
 * page and category values from the query string and turns them into a SearchParameter. It runs
 * that through a Searcher for the chosen site and maps each returned DataTable row into a
 * SearchResultModel. Everything is gathered in a SearchListModel, which also has helpers that
 * render site links, category lists and pager URLs from its own fields. Those helpers read what
 * Page_Load stored, so the model must be filled first; the pager URL is built only after every
 * filter field is set.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NortaFen.SearchEngine.Search;
using NortaFen.SiteSearch.Core;
using NortaFen.SearchEngine.Schema;

namespace NortaFen.SiteSearch
{
    public partial class search : PageBase
    {
        /// <summary>
        /// Built only on the first GET; on a postback it stays null.
        /// </summary>
        public SearchListModel SearchModel;
        /// <summary>
        /// The field initialiser fetches the settings once per page instance, before Page_Load
        /// runs.
        /// </summary>
        public SettingInfo settings = SettingFactory.Get();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                SearchModel = new SearchListModel();
                // With safe filtering on, q first goes through Utils.QueryStringSafeCheck. When
                // FilterWords has a Length above 1, it then goes through Utils.FilterWords. With
                // safe filtering off, q is used as read.
                if (settings.IsSafeFilter)
                {
                    SearchModel.QueryKw = Utils.QueryStringSafeCheck(querystr("q", "e"));
                    if (settings.FilterWords.Length > 1)
                    {
                        SearchModel.QueryKw = Utils.FilterWords(SearchModel.QueryKw,settings.FilterWords) ;
                    }
                }
                else
                {
                    SearchModel.QueryKw = querystr("q", "e");
                }
                // A positive tagid whose tag exists replaces whatever keyword q produced with that
                // tag's word. This happens after the filtering step above. An unknown id leaves
                // the q keyword in place.
                int tagid=SERequest.GetQueryInt("tagid",0);
                if (tagid > 0)
                {
                    TagInfo tagmodel=TagFactory.Get(tagid);
                    if (tagmodel != null)
                    {
                        SearchModel.QueryKw = tagmodel.word;
                    }
                }
                // The final keyword, from q or from a tag, is shortened here by Utils.CutStr with
                // a bound of 76 and no suffix, so the empty check below sees the value that is
                // actually searched.
                SearchModel.QueryKw = Utils.CutStr(SearchModel.QueryKw, 76, string.Empty);
                // An empty keyword sends the visitor to the site root. Response.Redirect with one
                // argument also ends the response, so nothing below runs for that request.
                if (string.IsNullOrEmpty(SearchModel.QueryKw))
                {
                    Response.Redirect("/");
                }

                // The {searchkw} placeholder in the configured title and description gets the
                // HTML-encoded keyword; for example, a keyword a<b appears as a&lt;b.
                SearchModel.PageTitle = settings.ListTitle.Replace("{searchkw}", HttpUtility.HtmlEncode(SearchModel.QueryKw));
                SearchModel.PageDescription = settings.ListDescription.Replace("{searchkw}", HttpUtility.HtmlEncode(SearchModel.QueryKw));
                SearchModel.CopyRight = settings.CopyRight;
                SearchModel.SearchPageUrl = settings.SearchPageUrl;
                // AllSites must be set before the row loop below, because GetSiteName scans it for
                // every row, and before OutputAllSites or outputcatelist are called.
                SearchModel.AllSites = SiteFactory.GetAllNotSpec();
                string querySite = querystr("s").Trim();
                // An empty or whitespace-only s falls back to the configured default site. The
                // value "ALL" is what ToPagerUrl and OutputAllSites treat as every site.
                SearchModel.QuerySiteName = string.IsNullOrEmpty(querySite) ? settings.DefaultSite : querySite;
                // f defaults to "title". Only "title" and "content" set SearchFields below; any
                // other value leaves SearchFields as SearchParameter provides it.
                SearchModel.SearchField = string.IsNullOrEmpty(querystr("f")) ? "title" : querystr("f");
                SearchModel.SearchDate = queryint("d", 0);
                // Only "date" selects a sort below. Any other sb value gives no Sort but is still
                // carried into pager links.
                SearchModel.SortBy = querystr("sb");
                SearchModel.UrlRewrite = settings.IsUrlrewrite;
                int pageSize = settings.SearchResultPageSize;
                int pageIndex = queryint("p", 1);
                SearchParameter search = new SearchParameter();
                search.PageSize = pageSize;
                search.PageIndex = pageIndex;
                search.QueryString = SearchModel.QueryKw;
                if (SearchModel.SearchField == "title")
                {
                    search.SearchFields = new string[]{ "Title"};
                }
                else if (SearchModel.SearchField == "content")
                {
                    search.SearchFields = new string[] { "Content"};
                }
                if (SearchModel.SortBy == "date")
                {
                    search.Sort = new SearchParameter.ResultSort("PublishDate", true);
                }
                // d counts days back from now. With d = 7, the range runs from the date seven days
                // ago to tomorrow, both written as yyyyMMdd strings, so the upper bound lies past
                // today.
                if (SearchModel.SearchDate != 0)//日期过滤
                {
                    search.Filter = new SearchParameter.ResultFilter("PublishDate", DateTime.Now.AddDays(-SearchModel.SearchDate).ToString("yyyyMMdd"), DateTime.Now.AddDays(1).ToString("yyyyMMdd"));
                }
                //字段查询过滤
                
                search.FieldFilter = new Dictionary<string, string>();
                // Each non-empty Cate1 to Cate5 query value becomes a field filter under the same
                // key. The same dictionary is then given to SearchModel.FieldFilter, so ToPagerUrl
                // repeats these pairs in every page link.
                if (SERequest.GetQueryString("Cate1") != string.Empty)
                {
                    search.FieldFilter.Add("Cate1", SERequest.GetQueryString("Cate1"));
                }
                if (SERequest.GetQueryString("Cate2") != string.Empty)
                {
                    search.FieldFilter.Add("Cate2", SERequest.GetQueryString("Cate2"));
                }
                if (SERequest.GetQueryString("Cate3") != string.Empty)
                {
                    search.FieldFilter.Add("Cate3", SERequest.GetQueryString("Cate3"));
                }
                if (SERequest.GetQueryString("Cate4") != string.Empty)
                {
                    search.FieldFilter.Add("Cate4", SERequest.GetQueryString("Cate4"));
                }
                if (SERequest.GetQueryString("Cate5") != string.Empty)
                {
                    search.FieldFilter.Add("Cate5", SERequest.GetQueryString("Cate5"));
                }
                SearchModel.FieldFilter = search.FieldFilter;
                SearchResult result = new Searcher(SearchModel.QuerySiteName).Search(search);
                SearchModel.ResultList = new List<SearchResultModel>();
                // DataSource is cast to DataTable. Each row must have the UniqueSiteName, Title,
                // Content, ThumbPicUrl, Url, PublishDate, CustomContent, Author and Tag columns
                // read below.
                DataTable dt = (DataTable)result.DataSource;
                SearchResultModel model = null;
                foreach (DataRow row in dt.Rows)
                {
                    model = new SearchResultModel();
                    model.USN = row["UniqueSiteName"].ToString();
                    model.SiteName = GetSiteName(row["UniqueSiteName"].ToString());
                    model.Title = row["Title"].ToString();
                    model.Content = row["Content"].ToString();
                    model.ThumbPicUrl = row["ThumbPicUrl"].ToString();
                    model.Url = row["Url"].ToString();
                    model.PublishDate = row["PublishDate"].ToString();
                    model.CustomContent = row["CustomContent"].ToString();
                    model.Author = row["Author"].ToString();
                    model.Tag = row["Tag"].ToString();
                    SearchModel.ResultList.Add(model);
                }
                SearchModel.PageIndex = pageIndex;
                SearchModel.PageSize = pageSize;
                SearchModel.ResultCount = result.Count;
                // The search time is stored in seconds as a plain number string; for example, 12.3
                // ms elapsed gives 0.0123.
                SearchModel.ResultTime = result.Elapsed.TotalSeconds.ToString();
                // ToPagerUrl reads UrlRewrite, SearchField, SearchDate, SortBy and FieldFilter, so
                // it is only requested here, after all of them are set. Utils.BuildPager gets a
                // URL pattern with a {0} slot for the page number.
                SearchModel.PagerHtml = Utils.BuildPager(result.Count,pageSize,pageIndex, SearchModel.ToPagerUrl);

                SiteInfo tagsite = SiteFactory.GetTagSpecSite();
                // Tag lists are filled only when the tag special site exists and builds its index.
                // Otherwise both lists are set to empty lists, not left null.
                if (tagsite != null && tagsite.IsBuildIndex)
                {
                    SearchModel.RelatedTagList = TagFactory.GetSearchTagList(SearchModel.QueryKw, settings.TagRelatedKwCount);
                    SearchModel.RandomTagList = TagFactory.GetRandomList(settings.TagRandomKwCount);
                }
                else
                {
                    SearchModel.RelatedTagList = new List<TagInfo>();
                    SearchModel.RandomTagList = new List<TagInfo>();
                }


    }
        }
        /// <summary>
        /// Looks up the display name by a linear scan of SearchModel.AllSites for a matching
        /// UniqueSiteName. Returns an empty string when showing categories in results is off, when
        /// the name is empty, or when no site matches.
        /// </summary>
        private string GetSiteName(string uniqueSiteName)
        {
            if (!settings.IsShowCateInSearchResult)
            {
                return string.Empty;
            }
            if(string.IsNullOrEmpty(uniqueSiteName)){
                return string.Empty;
            }
            foreach (SiteInfo site in SearchModel.AllSites) {
                if (site.UniqueSiteName == uniqueSiteName)
                {
                    return site.SiteName;
                }
            }
            return string.Empty;
        }
        //需要输出的字段过滤值
        public string Cate1
        {
            // Cate1 to Cate5 read the c1 to c5 query values. These are separate from the Cate1 to
            // Cate5 parameters that feed FieldFilter in Page_Load.
            get { return SERequest.GetQueryString("c1"); }
        }
        public string Cate2
        {
            get { return SERequest.GetQueryString("c2"); }
        }
        public string Cate3
        {
            get { return SERequest.GetQueryString("c3"); }
        }
        public string Cate4
        {
            get { return SERequest.GetQueryString("c4"); }
        }
        public string Cate5
        {
            get { return SERequest.GetQueryString("c5"); }
        }
    }
    /// <summary>
    /// Holds everything the results page renders, plus helpers that turn its fields into HTML. The
    /// helpers read AllSites, QueryKw, QuerySiteName and the filter fields, so Page_Load fills
    /// these first.
    /// </summary>
    public class SearchListModel
    {
        /// <summary>
        /// When Page_Load sets it, this is the same dictionary instance as the SearchParameter's
        /// FieldFilter.
        /// </summary>
        public Dictionary<string, string> FieldFilter;
        public string PageTitle { get; set; }
        public string PageDescription { get; set; }
        public string SearchPageUrl { get; set; }
        public string CopyRight { get; set; }
        public string QueryKw { get; set; }
        public string QuerySiteName { get; set; }
        public string SearchField { get; set; }
        public int SearchDate { get; set; }
        public string SortBy { get; set; }
        public string ResultTime {get;set;}
        public int ResultCount { get; set; }
        public string PagerHtml { get; set; }
        public int PageIndex { get; set; }
        public int PageSize{ get; set; }
        public bool UrlRewrite { get; set; }
        public List<SearchResultModel> ResultList { get; set; }
        public List<TagInfo> RelatedTagList { get; set; }
        public List<TagInfo> RandomTagList { get; set; }
        public List<SiteInfo> AllSites { get; set; }
        /// <summary>
        /// Finds the AllSites entry whose UniqueSiteName equals QuerySiteName. Returns null when no
        /// site is chosen or none matches, and in that case outputcatelist outputs nothing.
        /// </summary>
        private SiteInfo GetCurrentSite()
        {
            if (string.IsNullOrEmpty(QuerySiteName))
            {
                return null;
            }
            foreach (SiteInfo site in AllSites) {
                if (site.UniqueSiteName == QuerySiteName)
                {
                    return site;
                }
            }
            return null;
        }
        /// <summary>
        /// Formats tpl once for the all-sites entry and once per site in AllSites, with {0} the
        /// link, {1} the unique site name and {2} the display name. With URL rewriting, keyword abc
        /// and site news give /so/abc/news/1.html; without it, they give
        /// SearchPageUrl?q=abc&amp;s=news. The rewrite choice reads the settings again rather than
        /// the UrlRewrite property.
        /// </summary>
        public string OutputAllSites(string tpl)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            string kw = HttpUtility.UrlEncode(QueryKw);
            if (SettingFactory.Get().IsUrlrewrite)
            {
                builder.AppendLine(string.Format(tpl, "/so/" + kw + "/1.html", "ALL", "全站"));
                foreach (SiteInfo site in AllSites)
                {
                    builder.AppendLine(string.Format(tpl, "/so/" + kw + "/" + site.UniqueSiteName + "/1.html", site.UniqueSiteName, site.SiteName));
                }
            }
            else
            {
                builder.AppendLine(string.Format(tpl, SearchPageUrl + "?q=" + kw + "&s=ALL", "ALL", "全站"));
                foreach (SiteInfo site in AllSites)
                {
                    builder.AppendLine(string.Format(tpl, SearchPageUrl + "?q=" + kw + "&s=" + site.UniqueSiteName, site.UniqueSiteName, site.SiteName));
                }
            }
            
            return builder.ToString();
        }
        /// <summary>
        /// For each of the current site's five category slots that has a name, formats wtpl with
        /// {0} set to the block of ntpl lines built from that slot's list. Returns an empty string
        /// when there is no current site.
        /// </summary>
        public string outputcatelist(string wtpl, string ntpl)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            SiteInfo site = GetCurrentSite();
            if (site == null) {
                return string.Empty;
                }
            if (!string.IsNullOrEmpty(site.Cate1))
            {
                builder.AppendLine(string.Format(wtpl, buildcatelist(ntpl,site.CateList1,"Cate1=")));
            }
            if (!string.IsNullOrEmpty(site.Cate2))
            {
                builder.AppendLine(string.Format(wtpl, buildcatelist(ntpl, site.CateList2, "Cate2=")));
            }
            if (!string.IsNullOrEmpty(site.Cate3))
            {
                builder.AppendLine(string.Format(wtpl, buildcatelist(ntpl, site.CateList3, "Cate3=")));
            }
            if (!string.IsNullOrEmpty(site.Cate4))
            {
                builder.AppendLine(string.Format(wtpl, buildcatelist(ntpl, site.CateList4, "Cate4=")));
            }
            if (!string.IsNullOrEmpty(site.Cate5))
            {
                builder.AppendLine(string.Format(wtpl, buildcatelist(ntpl, site.CateList5, "Cate5=")));
            }
            
            return builder.ToString();
        }
        /// <summary>
        /// catelist holds one category per line, written as two parts separated by |, and each line
        /// must contain a | for arr[1] to exist. ntpl gets the URL-encoded keyword, site and sort
        /// as {0} to {2}, then {3} the query pair, {4} the first part and {5} the second. For the
        /// line News|12 with c set to Cate1=, {3} is Cate1=12, {4} is News and {5} is 12.
        /// </summary>
        private string buildcatelist(string ntpl,string catelist,string c)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            string[] catelines = catelist.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string line in catelines)
            {
                string[] arr = line.Split('|');
                builder.AppendLine(string.Format(ntpl, HttpUtility.UrlEncode(QueryKw), HttpUtility.UrlEncode(QuerySiteName), HttpUtility.UrlEncode(SortBy), c + arr[1], arr[0], arr[1]));
            }
            return builder.ToString();
        }
        /// <summary>
        /// Returns a URL pattern with a {0} slot that Utils.BuildPager fills with each page number.
        /// </summary>
        public string ToPagerUrl
        {
            get {
                string url;
                // A rewritten path holds only the keyword, the site and the page, so a search with
                // other filters or a sort keeps the query string form.
                if (UrlRewrite && SearchField == "title" && SearchDate == 0 && SortBy == string.Empty && (FieldFilter == null || FieldFilter.Count == 0))
                {
                    // With keyword abc, this gives /so/abc/{0}.html for ALL and
                    // /so/abc/news/{0}.html for site news.
                    return "/so/" + HttpUtility.UrlEncode(QueryKw) + (QuerySiteName != "ALL" ? "/" + HttpUtility.UrlEncode(QuerySiteName) : string.Empty) + "/{0}.html";
                }
                // In the query string form, the page and keyword always come first, then each
                // other value only when it differs from its default; for example:
                // SearchPageUrl?p={0}&q=abc&s=news&f=content&d=7.
                url = SearchPageUrl + "?p={0}&q=" + HttpUtility.UrlEncode(QueryKw);
                if (QuerySiteName != "ALL")
                {
                    url = url + "&s=" + HttpUtility.UrlEncode(QuerySiteName);
                }
                if (SearchField != string.Empty)
                {
                    url = url + "&f=" + HttpUtility.UrlEncode(SearchField);
                }
                if (SearchDate != 0)
                {
                    url = url + "&d=" + SearchDate;
                }
                if (SortBy != string.Empty)
                {
                    url = url + "&sb=" + HttpUtility.UrlEncode(SortBy);
                }
                if (FieldFilter!=null && FieldFilter.Count >0)
                {
                    foreach (var item in FieldFilter)
                    {
                        // Filter keys are added as they are; only the values are URL-encoded.
                        url =url+"&"+item.Key+"="+HttpUtility.UrlEncode(item.Value);
                    }
                }
                return url;

    }
        }

    }
}
