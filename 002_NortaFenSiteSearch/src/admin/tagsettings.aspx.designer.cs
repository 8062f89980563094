namespace NortaFen.SiteSearch.admin
{
    public partial class tagsettings
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlTagDbType;
        protected global::System.Web.UI.WebControls.TextBox txtTagDbConnectionString;
        protected global::System.Web.UI.WebControls.CheckBox chkIsCheckTagScore;
        protected global::System.Web.UI.WebControls.TextBox txtTagScoreCount;
        protected global::System.Web.UI.WebControls.TextBox txtTagScore;
        protected global::System.Web.UI.WebControls.TextBox txtTagIndexCount;
        protected global::System.Web.UI.WebControls.TextBox txtTagListCount;
        protected global::System.Web.UI.WebControls.TextBox txtTagRecordCount;
        protected global::System.Web.UI.WebControls.TextBox txtTagRelatedKwCount;
        protected global::System.Web.UI.WebControls.TextBox txtTagRandomKwCount;
        protected global::System.Web.UI.WebControls.TextBox txtTagViewUrl;
        protected global::System.Web.UI.WebControls.Button btnSave;
    }
}
