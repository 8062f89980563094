namespace NortaFen.SiteSearch.admin
{
    public partial class sitecate
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.TextBox txtCate1;
        protected global::System.Web.UI.WebControls.TextBox txtCateList1;
        protected global::System.Web.UI.WebControls.TextBox txtCate2;
        protected global::System.Web.UI.WebControls.TextBox txtCateList2;
        protected global::System.Web.UI.WebControls.TextBox txtCate3;
        protected global::System.Web.UI.WebControls.TextBox txtCateList3;
        protected global::System.Web.UI.WebControls.TextBox txtCate4;
        protected global::System.Web.UI.WebControls.TextBox txtCateList4;
        protected global::System.Web.UI.WebControls.TextBox txtCate5;
        protected global::System.Web.UI.WebControls.TextBox txtCateList5;
        protected global::System.Web.UI.WebControls.Button btnSave;
    }
}
