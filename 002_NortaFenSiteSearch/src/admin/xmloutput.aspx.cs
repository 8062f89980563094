/*
 * Admin page whose Page_Load only runs Security.CheckLoginAndRedirect and has no other server-side
 * logic.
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
    public partial class xmloutput : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Security.CheckLoginAndRedirect();
        }
    }
}
