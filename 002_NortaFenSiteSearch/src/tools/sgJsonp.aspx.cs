/*
 * Serves search suggestions as JSONP. The term value is searched fuzzily against titles across all
 * sites, and the matching titles are written as a JSON array wrapped in a call to the function
 * named by callback. When keyword autocompletion is off in the settings, the response ends empty.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NortaFen.SiteSearch.Core;
using NortaFen.SearchEngine.Search;

namespace NortaFen.SiteSearch.tools
{
    /// <summary>
    /// 搜索提示建议，sgJsonp.aspx
    /// </summary>
    public partial class sgjsonp : System.Web.UI.Page
    {
        protected  void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                if (SettingFactory.Get().IsAutoCompleteSearchKw == false)
                {
                    Response.Flush();
                    Response.End();
                    return;
                }
                string wd=SERequest.GetString("term");
                string tableid = SERequest.GetString("t");
                string callback = SERequest.GetString("callback");
                // With callback cb and titles a and b, the body is cb(["a","b"]).
                Response.Write(callback + "(" + GetSearchJsArray(wd) + ")");
                Response.Flush();
                Response.End();
            }
        }
        public string GetSearchJsArray(string wd)
        {
            // Loads the schema entries on demand when none are registered yet, because the ALL
            // entry is read next.
            if (NortaFen.SearchEngine.Schema.Schemaer.Entries.Count == 0)
            {
                SiteFactory.ReLoadSchema();
            }
            NortaFen.SearchEngine.Schema.SchemaEntry schemaentry = NortaFen.SearchEngine.Schema.Schemaer.Entries["ALL"].Clone();
            string highlightPre = schemaentry.HighlightPreTag;
            string highlightPost = schemaentry.HighlightPostTag;
            // Highlight tags are blanked on the entry given to this Searcher, so titles come back
            // without highlight markup.
            schemaentry.HighlightPreTag = string.Empty;
            schemaentry.HighlightPostTag = string.Empty;

            SearchParameter search = new SearchParameter();
            // Asks for at most ten titles from page one, searching the Title field only.
            search.PageSize = 10;
            search.PageIndex = 1;
            search.QueryString = wd;
            search.SearchFields = new string[]{ "Title"};
            search.ExQueryStrings.Clear();
            search.IsFuzzy = true;
            search.ExQueryStrings.Add(wd);
            SearchResult result = new Searcher("ALL") { SchemaEntry = schemaentry }.Search(search);
            schemaentry.HighlightPreTag = highlightPre;
            schemaentry.HighlightPostTag = highlightPost;
            DataTable dt = (DataTable)result.DataSource;
            string re = "[";
            string sp = string.Empty;
            foreach (DataRow row in dt.Rows)
            {
                // JavaScriptStringEncode with true escapes the title and adds the surrounding
                // double quotes. sp puts a comma before every item except the first, so a search
                // with no rows gives [].
                re = re + sp + HttpUtility.JavaScriptStringEncode(row["Title"].ToString(), true);
                sp = ",";
            }
            re = re + "]";
            return re;
        } 
    }

}
