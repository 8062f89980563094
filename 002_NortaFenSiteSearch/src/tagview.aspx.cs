/*
 * Shows the page for one tag. On the first GET it loads the tag named by tagid and runs a fuzzy
 * search for its word across all sites. It maps up to TagRecordCount rows into ResultList and
 * picks ten random tags for TagList. The public fields word, ResultList and TagList start empty,
 * so a postback leaves them empty.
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
using NortaFen.SiteSearch.Core;
using NortaFen.SearchEngine.Search;

namespace NortaFen.SiteSearch
{
    public partial class tagview : PageBase
    {
        public SettingInfo settings = SettingFactory.Get();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                int tagid = SERequest.GetQueryInt("tagid",0);
                TagInfo model = TagFactory.Get(tagid);
                // A missing tag gets a short message, and Response.End stops the page, so model is
                // not read below.
                if (model == null)
                {
                    Response.Write("Tag不存在！");
                    Response.End();
                }
                word = model.word;

                SearchParameter search = new SearchParameter();
                search.IsFuzzy = true;
                // The word goes through Utils.QueryStringSafeCheck for the query and the same
                // value is added to ExQueryStrings. Only the first page is fetched, sized by
                // TagRecordCount.
                search.QueryString = Utils.QueryStringSafeCheck(model.word);
                search.PageSize = settings.TagRecordCount;
                search.ExQueryStrings.Add(search.QueryString);
                search.PageIndex = 1;

                SearchResult result = new Searcher("ALL").Search(search);
                DataTable dt = (DataTable)result.DataSource;
                SearchResultModel item = null;
                // Unlike the results page, SiteName is not filled for these rows.
                foreach (DataRow row in dt.Rows)
                {
                    item = new SearchResultModel();
                    item.USN = row["UniqueSiteName"].ToString();
                    item.Title = row["Title"].ToString();
                    item.Content = row["Content"].ToString();
                    item.ThumbPicUrl = row["ThumbPicUrl"].ToString();
                    item.Url = row["Url"].ToString();
                    item.PublishDate = row["PublishDate"].ToString();
                    item.CustomContent = row["CustomContent"].ToString();
                    item.Author = row["Author"].ToString();
                    item.Tag = row["Tag"].ToString();
                    ResultList.Add(item);
                }
                TagList = TagFactory.GetRandomList(10);
            }
        }
        public string word = string.Empty;
        public List<SearchResultModel> ResultList = new List<SearchResultModel>();
        public List<TagInfo> TagList = new List<TagInfo>();
    }

}
