namespace NortaFen.SiteSearch.tools
{
    public partial class tagapi
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
