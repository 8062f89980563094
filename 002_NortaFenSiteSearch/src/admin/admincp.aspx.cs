using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using NortaFen.SiteSearch.Core;

namespace NortaFen.SiteSearch.admin
{
    public partial class admincp : System.Web.UI.Page
    {
        /// <summary>
        /// This page only checks the login; the links are in the markup.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Security.CheckLoginAndRedirect();
        }
    }
}
