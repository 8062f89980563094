namespace NortaFen.SiteSearch.admin
{
    public partial class tagindex
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    }
}
