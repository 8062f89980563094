/*
 * Entry page for the tag admin area. After the login check, the first load reads the tag database
 * connection string. If it is shorter than three characters, the tag settings count as not
 * configured, and the page alerts and sends the browser to tagsettings.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using NortaFen.SiteSearch.Core;

namespace NortaFen.SiteSearch.admin
{
    public partial class tagindex : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Security.CheckLoginAndRedirect();

            if (!Page.IsPostBack)
            {
                string connections=SettingFactory.Get().TagDbConnectionString;
                if (connections.Length<3)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "TagSettingsTips", "<script language=\"javascript\">alert('需先配置好聚合页设置！');window.location.href='tagsettings.aspx';</script>");
                }
            }
        }
    }
}
