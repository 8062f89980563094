namespace NortaFen.SiteSearch.tools
{
    public partial class xmloutput
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
