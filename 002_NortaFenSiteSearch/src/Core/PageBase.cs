/*
 * Base class for the site's pages. It makes sure search schemas are loaded before a page runs, and
 * it adds a footer to the rendered HTML depending on the licence check. It also offers
 * query-string helpers and a way to run SQL against a site's content database. The constructor
 * ends the response when no schema entry can be loaded, so a derived page does not run without
 * one. GetSqlData picks the MySQL or SQL Server client from the site's DBType.
 */
using System;
using System.IO;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;


namespace NortaFen.SiteSearch.Core
{
    public class PageBase : System.Web.UI.Page
    {
        /// <summary>
        /// Tries one schema reload when none are loaded; if there are still none, it writes a
        /// first-use notice pointing to the admin back end and ends the response.
        /// </summary>
        public PageBase()
        {
            if (NortaFen.SearchEngine.Schema.Schemaer.Entries.Count == 0)
            {
                SiteFactory.ReLoadSchema();
            }
            if (NortaFen.SearchEngine.Schema.Schemaer.Entries.Count == 0)
            {
                HttpContext.Current.Response.Write("<b>欢迎使用快查站内搜索引擎</b> <br /><br />");
                HttpContext.Current.Response.Write("您现在是首次使用本系统(或未有配置好搜索类型)，请先登录后台按提示（或说明文档）配置好方可使用本搜索页!<a href='/admin/admincp.aspx'>点此进入管理后台</a> <br />");
                HttpContext.Current.Response.Flush();
                HttpContext.Current.Response.End();
                return;
            }
        }

        /// <summary>
        /// Renders into a buffer first so the HTML can be changed before it reaches the real
        /// writer.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            StringWriter stringWriter = new StringWriter();
            HtmlTextWriter hw=new HtmlTextWriter(stringWriter);
            base.Render(hw);
            string finalOut = stringWriter.ToString();
            // When the licence check returns 0, a centred footer line goes just before the first
            // "</body>", matched case-insensitively; a page without that tag, or with it at
            // position 0, is sent unchanged.
            if ((int)LicenceHelper.Check() == 0)
            {
                int i = finalOut.IndexOf("</body>", StringComparison.CurrentCultureIgnoreCase);
                if (i > 0)
                {
                    finalOut = finalOut.Insert(i, "<div style='font-size:9pt;text-align:center;'>Powered By <a href='http://down.chinaz.com/soft/34150.htm' target='_blank'>快查站内搜索引擎</a></div>");
                }
            }
            writer.Write(finalOut);
        }

        /// <summary>
        /// 根据站点识别码获取内容库作为数据源
        /// </summary>
        public DataTable GetSqlData(string site,string sql)
        {
            // DBType must be exactly "mysql" or "mssql", and any other value returns null; the sql
            // text runs as given, and only the first result table is returned.
            SiteInfo si = SiteFactory.Get(site);
            if (si.DBType == "mysql")
            {
                using (MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(si.DBConnectionString))
                {
                    MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand(sql);
                    cmd.Connection = conn;
                    conn.Open();
                    MySql.Data.MySqlClient.MySqlDataAdapter ad = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    ad.Fill(ds);
                    conn.Close();
                    return ds.Tables[0];

                }
            }
            else if (si.DBType == "mssql")
            {
                using (SqlConnection conn = new SqlConnection(si.DBConnectionString))
                {
                    SqlCommand cmd = new SqlCommand(sql);
                    cmd.Connection = conn;
                    conn.Open();
                    SqlDataAdapter ad = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    ad.Fill(ds);
                    conn.Close();
                    return ds.Tables[0];
                    
                }
            }
            return null;

        }


        /// <summary>
        /// Encodes with Server.UrlEncode.
        /// </summary>
        public string urlencode(string args)
        {
            return Server.UrlEncode(args);
        }

        /// <summary>
        /// Same as the two-argument form with an empty encoding parameter name.
        /// </summary>
        public string querystr(string strName)
        {
            return querystr(strName, "");
        }
        /// <summary>
        /// Passes 0 as the default to SERequest.GetQueryInt.
        /// </summary>
        public int queryint(string strName)
        {
            return SERequest.GetQueryInt(strName,0);
        }
        public int queryint(string strName,int def)
        {
            return SERequest.GetQueryInt(strName,def);
        }

        /// <summary>
        /// encodingArgs names a second query parameter whose value is a text encoding. When that
        /// value is present, the main parameter is decoded with it, and otherwise with the default
        /// decoding. The result is trimmed in both cases.
        /// </summary>
        public string querystr(string strName, string encodingArgs)
        {
            #region query the value 查询搜索条件
            string encodingName = SERequest.GetQueryString(encodingArgs).Trim();
            if (string.IsNullOrEmpty(encodingName))
            {
                return SERequest.GetQueryString(strName).Trim();
            }
            else
            {
                return SERequest.GetQueryString(strName,encodingName).Trim(); 
            }
            #endregion
        }
    }
}
