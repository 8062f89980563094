using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using NortaFen.SiteSearch.Core;

namespace NortaFen.SiteSearch.admin
{
    public partial class adminlogin : System.Web.UI.Page
    {
        /// <summary>
        /// No login check here: this is the page every admin page sends a visitor to.
        /// "action=logout" clears the login cookie and shows the form again.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack && SERequest.GetQueryString("action") == "logout")
            {
                Security.Logout();
            }
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnLogin_Click(object sender, EventArgs e)
        {
            string tips;
            if (Security.Login(txtUserName.Text.Trim(), txtPassword.Text, out tips))
            {
                Response.Redirect("admincp.aspx");
            }
            lblTips.Text = tips;
        }
    }
}
