/*
 * Serves search results to outside callers. After a licence check it reads the query, paging, site
 * and option values and has OutputFactory.BuildOutputXml produce the result XML. It writes that
 * XML, or, when json is 1, the JSON made from it by OutputFactory.XmlToJson. The e value names a
 * character encoding used both to read q and for the response; when it is missing or unknown, q is
 * read without it and the response is UTF-8.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NortaFen.SiteSearch.Core;
using NortaFen.SearchEngine.Search;
using System.Text;

namespace NortaFen.SiteSearch.tools
{
    /// <summary>
    /// 搜索接口输出，xmloutput.aspx
    /// </summary>
    public partial class xmloutput : System.Web.UI.Page
    {
        protected  void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                //检测授权信息
                if (LicenceHelper.Check() == 0)
                {
                    // A licence result of 0 writes a refusal message, and Response.End ends the
                    // page at that point.
                    Response.Write("您的授权版本不能使用搜索接口！");
                    Response.Flush();
                    Response.End();
                }
                if (NortaFen.SearchEngine.Schema.Schemaer.Entries.Count == 0)
                {
                    SiteFactory.ReLoadSchema();
                }
                //接口参数
                string encoding = SERequest.GetQueryString("e").Trim();
                try
                {
                    // GetEncoding is called here only to test the name; the encoding is fetched
                    // again below for the response.
                    Encoding.GetEncoding(encoding);
                }
                catch (ArgumentException)
                {
                    // No or an unknown encoding name: the default, UTF-8, is used.
                    encoding = string.Empty;
                }
                string q = string.Empty;
                if (string.IsNullOrEmpty(encoding))
                {
                     q = SERequest.GetQueryString("q");
                }
                else
                {
                     q = SERequest.GetQueryString("q",encoding);
                }
                
                int pi = SERequest.GetQueryInt("pi",1);
                int ps = SERequest.GetQueryInt("ps",10);
                string s = SERequest.GetQueryString("s");
                // The hl and fz flags count as on only for the value 1; any other number,
                // including the default 0, turns them off.
                int hl = SERequest.GetQueryInt("hl",0);
                int fz = SERequest.GetQueryInt("fz", 0);
                int jo = SERequest.GetQueryInt("json", 0);
                int df = SERequest.GetQueryInt("df", 0);
                int rw= SERequest.GetQueryInt("rw", 0);
                // The json flag changes only the content type and whether the XML is converted;
                // BuildOutputXml always builds XML first.
                string outxml= OutputFactory.BuildOutputXml(q, pi, ps, hl==1, fz==1, s,encoding,df,rw);
                Response.Clear();
                if (jo == 1)
                {
                    Response.ContentType = "text/plain";
                }
                else
                {
                    Response.ContentType = "text/xml";
                }
                if (string.IsNullOrEmpty(encoding))
                {
                    Response.ContentEncoding = Encoding.UTF8;
                }
                else
                {
                    Response.ContentEncoding = Encoding.GetEncoding(encoding);
                }
                if (jo == 1)
                {
                    Response.Write(OutputFactory.XmlToJson(outxml));
                }
                else
                {
                    Response.Write(outxml);
                }
                
                Response.Flush();
                Response.End();
            }
        }
    }
}
