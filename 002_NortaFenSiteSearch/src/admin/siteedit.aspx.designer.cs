namespace NortaFen.SiteSearch.admin
{
    public partial class siteedit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.TextBox txtUniqueSiteName;
        protected global::System.Web.UI.WebControls.TextBox txtSiteName;
        protected global::System.Web.UI.WebControls.CheckBox chkIsShowForPc;
        protected global::System.Web.UI.WebControls.CheckBox chkIsShowForMobile;
        protected global::System.Web.UI.WebControls.TextBox txtOrderNo;
        protected global::System.Web.UI.WebControls.DropDownList ddlSearchResultOrder;
        protected global::System.Web.UI.WebControls.RadioButtonList rblDBType;
        protected global::System.Web.UI.WebControls.TextBox txtDBHost;
        protected global::System.Web.UI.WebControls.TextBox txtDBName;
        protected global::System.Web.UI.WebControls.TextBox txtDBUser;
        protected global::System.Web.UI.WebControls.TextBox txtDBPwd;
        protected global::System.Web.UI.WebControls.TextBox txtDBPort;
        protected global::System.Web.UI.WebControls.TextBox txtDBCharset;
        protected global::System.Web.UI.WebControls.Button btnLinkDB;
        protected global::System.Web.UI.WebControls.Label ltlConectDbTips;
        protected global::System.Web.UI.WebControls.TextBox txtDBTable;
        protected global::System.Web.UI.WebControls.TextBox txtWhereSql;
        protected global::System.Web.UI.WebControls.TextBox txtCustomSql;
        protected global::System.Web.UI.WebControls.TextBox txtInfoId;
        protected global::System.Web.UI.WebControls.TextBox txtTitle;
        protected global::System.Web.UI.WebControls.TextBox txtContent;
        protected global::System.Web.UI.WebControls.TextBox txtAuthor;
        protected global::System.Web.UI.WebControls.TextBox txtTag;
        protected global::System.Web.UI.WebControls.TextBox txtPublishDate;
        protected global::System.Web.UI.WebControls.TextBox txtCustomContent;
        protected global::System.Web.UI.WebControls.TextBox txtUrl;
        protected global::System.Web.UI.WebControls.TextBox txtThumbPicUrl;
        protected global::System.Web.UI.WebControls.CheckBox chkIndexBuildType;
        protected global::System.Web.UI.WebControls.TextBox txtBoostNo;
        protected global::System.Web.UI.WebControls.TextBox txtPerIndexRecordCount;
        protected global::System.Web.UI.WebControls.Button btnSave;
    }
}
