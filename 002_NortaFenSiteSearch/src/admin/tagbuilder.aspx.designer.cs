namespace NortaFen.SiteSearch.admin
{
    public partial class tagbuilder
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    }
}
