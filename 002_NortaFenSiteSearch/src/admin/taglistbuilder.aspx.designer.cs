namespace NortaFen.SiteSearch.admin
{
    public partial class taglistbuilder
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    }
}
