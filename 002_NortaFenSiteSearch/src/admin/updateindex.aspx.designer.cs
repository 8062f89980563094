namespace NortaFen.SiteSearch.admin
{
    public partial class updateindex
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    }
}
