namespace NortaFen.SiteSearch.admin
{
    public partial class settings
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.TextBox txtHomeLogo;
        protected global::System.Web.UI.WebControls.TextBox txtListLogo;
        protected global::System.Web.UI.WebControls.CheckBox chkIsShowLatestSearchKeyWord;
        protected global::System.Web.UI.WebControls.TextBox txtLatestSearchKeyWordList;
        protected global::System.Web.UI.WebControls.TextBox txtHomeTitle;
        protected global::System.Web.UI.WebControls.TextBox txtHomeDescription;
        protected global::System.Web.UI.WebControls.TextBox txtListTitle;
        protected global::System.Web.UI.WebControls.TextBox txtListDescription;
        protected global::System.Web.UI.WebControls.TextBox txtCopyRight;
        protected global::System.Web.UI.WebControls.TextBox txtIndexContentMaxLength;
        protected global::System.Web.UI.WebControls.TextBox txtUpdateIndexDataCount;
        protected global::System.Web.UI.WebControls.CheckBox chkIsAllowExtUpdateIndex;
        protected global::System.Web.UI.WebControls.TextBox txtExtUpdateIndexSafecode;
        protected global::System.Web.UI.WebControls.DropDownList ddlDefaultSite;
        protected global::System.Web.UI.WebControls.CheckBox chkIsAutoCompleteSearchKw;
        protected global::System.Web.UI.WebControls.CheckBox chkIsShowRelateSearchKw;
        protected global::System.Web.UI.WebControls.CheckBox chkIsShowPhoto;
        protected global::System.Web.UI.WebControls.CheckBox chkIsSafeFilter;
        protected global::System.Web.UI.WebControls.TextBox txtFilterWords;
        protected global::System.Web.UI.WebControls.CheckBox chkIsShowCateInSearchResult;
        protected global::System.Web.UI.WebControls.CheckBox chkIsUrlrewrite;
        protected global::System.Web.UI.WebControls.TextBox txtUrlRewriteRule;
        protected global::System.Web.UI.WebControls.TextBox txtSearchResultTitleLength;
        protected global::System.Web.UI.WebControls.TextBox txtSearchResultSummaryLength;
        protected global::System.Web.UI.WebControls.TextBox txtSearchResultPageSize;
        protected global::System.Web.UI.WebControls.DropDownList ddlSearchResultOrder;
        protected global::System.Web.UI.WebControls.CheckBox chkIsUseExtWords;
        protected global::System.Web.UI.WebControls.TextBox txtLoginCookieSalt;
        protected global::System.Web.UI.WebControls.TextBox txtLicence;
        protected global::System.Web.UI.WebControls.Button btnSave;
    }
}
