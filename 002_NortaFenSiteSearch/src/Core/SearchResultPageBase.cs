/*
 * Base class for result pages. It reads the keyword, page and site from the query string, runs a
 * Searcher and packs the rows, count, time and pager HTML into a SearchResultInfo. The public
 * argument-name fields decide which query-string keys are read. The settings loaded when the page
 * is created fix page size, fuzziness and ordering. Helpers list sites for a selector and run SQL
 * against a site's MySQL database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using NortaFen.SearchEngine; 
using NortaFen.SearchEngine.Search;
using NortaFen.SearchEngine.Schema;
using MySql.Data.MySqlClient;

namespace NortaFen.SiteSearch.Core
{
    public class SearchResultPageBase : PageBase
    {
        /// <summary>
        /// Query-string keys for the keyword, its encoding, the page number and the site.
        /// </summary>
        public string kwArg = "q";
        public string eArg = "e";
        public string pageArg = "p";
        public string siteArg = "s";

        /// <summary>
        /// Read once per page instance, when the field initializer runs.
        /// </summary>
        public SettingInfo settings = SettingFactory.Get();

        public SearchResultPageBase()
            : base()
        {

        }

        /// <summary>
        /// Pager links take the form searchUrl?q=&lt;URL-encoded keyword&gt;&amp;p={0}, and
        /// Utils.BuildPager fills in the page number.
        /// </summary>
        public SearchResultInfo Search(string searchUrl)
        {
            string fullUrlArgs=string.Empty;
            SearchParameter parameter = new SearchParameter();
            parameter.PageSize = settings.SearchResultPageSize;
            // A missing page number defaults to 1.
            parameter.PageIndex = SERequest.GetQueryInt(pageArg, 1);
            parameter.QueryString = GetQueryKw();

            fullUrlArgs = kwArg + "="+ Server.UrlEncode(parameter.QueryString);

            
            parameter.ExQueryStrings.Clear();
            parameter.IsFuzzy = settings.IsFuzzy;
            parameter.ExQueryStrings.Add(parameter.QueryString);
            // Only the value "date" changes ordering, to PublishDate; any other value keeps the
            // searcher's default order.
            if (settings.SearchResultOrder == "date")
            {
                parameter.Sort = new SearchParameter.ResultSort("PublishDate", true);
            }
            string site = SERequest.GetQueryString(siteArg);
            // No site argument means searching all sites.
            if (string.IsNullOrEmpty(site))
            {
                site = "ALL";
            }

            Searcher searcher = new Searcher(site);
            SearchResult res = searcher.Search(parameter);
            return new SearchResultInfo()
            {
                ResultData = (DataTable)res.DataSource,
                ResultCount = res.Count,
                ResultTime = res.Elapsed.TotalSeconds.ToString(),
                PagerHtml=Utils.BuildPager(res.Count, settings.SearchResultPageSize,parameter.PageIndex, searchUrl + "?" + fullUrlArgs + "&p={0}")
            };
        }

        public string GetQueryKw()
        {
            // With an encoding name in the e argument, the keyword is decoded with that encoding
            // and returned untrimmed; otherwise it is trimmed.
            string encodingName = SERequest.GetQueryString(eArg);
            if (string.IsNullOrEmpty(encodingName))
            {
                return SERequest.GetQueryString(kwArg).Trim();
            }
            else
            {
                return SERequest.GetQueryString(kwArg, encodingName);
            }
        }

        public List<SiteInfo> GetSites()
        {
            return SiteFactory.GetAllNotSpec();
        }

        /// <summary>
        /// template is a format string: {0} gets the URL-encoded keyword, {1} the site code and {2}
        /// the site name. An all-sites entry with code "ALL" comes first only when there are two or
        /// more sites.
        /// </summary>
        public string outputsitelist(string template)
        {
            string kw = GetQueryKw();
            List<SiteInfo> sites = GetSites();
            StringBuilder output = new StringBuilder();
            if (sites.Count >= 2)
            {
                output.AppendLine(string.Format(template, Server.UrlEncode(kw),"ALL","全站"));
            }
            foreach(SiteInfo si in sites)
            {
                output.AppendLine(string.Format(template, Server.UrlEncode(kw), si.UniqueSiteName, si.SiteName));
            }
            return output.ToString();
        }

        /// <summary>
        /// 根据站点识别码获取内容库作为数据源
        /// </summary>
        public DataTable GetMySqlData(string site, string sql)
        {
            // Always uses the MySQL client, whatever DBType the site has, and returns the first
            // result table.
            string conn=SiteFactory.Get(site).DBConnectionString;

            using (MySqlConnection myconn = new MySqlConnection(conn))
            {
                MySqlCommand cmd = new MySqlCommand(sql);
                cmd.Connection = myconn;
                myconn.Open();
                MySqlDataAdapter ad = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                ad.Fill(ds);
                myconn.Close();
                return ds.Tables[0];
            }
        }
        
    }
}
