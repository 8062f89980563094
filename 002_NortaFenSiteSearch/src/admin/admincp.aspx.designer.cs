namespace NortaFen.SiteSearch.admin
{
    public partial class admincp
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    }
}
