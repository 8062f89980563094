namespace NortaFen.SiteSearch.tools
{
    public partial class sgjsonp
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
