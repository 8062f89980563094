namespace NortaFen.SiteSearch.admin
{
    public partial class tag
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.TextBox txtKeyword;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.LinkButton lnkBuildIndexHtml;
        protected global::System.Web.UI.WebControls.DataGrid dgTagManager;
        protected global::Wuqi.Webdiyer.AspNetPager pager;
    }
}
