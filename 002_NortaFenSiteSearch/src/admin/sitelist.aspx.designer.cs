namespace NortaFen.SiteSearch.admin
{
    public partial class sitelist
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.DataGrid dgSiteList;
    }
}
