/*
 * Serves the search entry address. On the first GET it loads the settings and checks the licence,
 * then flushes and ends the response with nothing written, whether the check returns 0 or not.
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

namespace NortaFen.SiteSearch.tools
{
    /// <summary>
    /// 搜索入口统一地址，sg.aspx
    /// </summary>
    public partial class sg : System.Web.UI.Page
    {
        protected  void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // The returned settings object is not kept.
                SettingFactory.Get();
                //检测授权信息
                if (LicenceHelper.Check() == 0)
                {
                    //授权信息不正确或其它情况，禁止使用搜索入口
                    Response.Flush();
                    Response.End();
                    return;
                }

                Response.Flush();
                Response.End();
            }
            
        }
    }
}
