namespace NortaFen.SiteSearch.tools
{
    public partial class sg
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
