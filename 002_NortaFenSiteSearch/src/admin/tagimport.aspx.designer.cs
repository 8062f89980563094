namespace NortaFen.SiteSearch.admin
{
    public partial class tagimport
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.TextBox txtWords;
        protected global::System.Web.UI.WebControls.Button btnSave;
    }
}
