namespace NortaFen.SiteSearch.admin
{
    public partial class xmloutput
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    }
}
