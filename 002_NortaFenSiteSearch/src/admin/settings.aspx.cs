/*
 * Lets a logged-in administrator view and edit the global search settings held in one SettingInfo
 * record. On first load the page fills the default-site list from SiteFactory and then copies each
 * SettingInfo value into its control. On save it reads SettingFactory.Get() again, overwrites the
 * fields from the controls and writes the record back with SettingFactory.Save. It then
 * regenerates and reloads the site schema and uses a startup script to alert and reload this page.
 * The load and save steps share nothing but the controls, so the save handler depends on the
 * values posted back in them.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using NortaFen.SiteSearch.Core;

namespace NortaFen.SiteSearch.admin
{
    public partial class settings : System.Web.UI.Page
    {
        /// <summary>
        /// 页面加载函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
         
            // Checked on every request, postbacks included, before any setting is read or bound.
            Security.CheckLoginAndRedirect();

            // Binding only on first load keeps the posted-back selections; rebinding on a postback
            // would reset the drop-down before btnSave_Click reads its SelectedValue.
            if (!this.Page.IsPostBack)
            {
                //绑定默认索引名称下拉类型
                ddlDefaultSite.DataTextField = "SiteName";
                ddlDefaultSite.DataValueField = "UniqueSiteName";
                ddlDefaultSite.DataSource = SiteFactory.GetAllNotSpec();
                ddlDefaultSite.DataBind();
                // Inserted after DataBind so that the entry with value ALL stays first, ahead of
                // the bound sites; that value is what DefaultSite stores when it is picked.
                ddlDefaultSite.Items.Insert(0, new ListItem("全站", "ALL"));


                // Must follow the binding above, since it selects the stored DefaultSite among the
                // items just added.
                LoadSettingInfo();
                
            }
        }

        /// <summary>
        /// 加载设置信息
        /// </summary>
        private void LoadSettingInfo()
        {
            SettingInfo config = SettingFactory.Get();
            txtHomeLogo.Text = config.HomeLogo;
            txtListLogo.Text = config.ListLogo;
            txtHomeTitle.Text = config.HomeTitle;
            txtHomeDescription.Text = config.HomeDescription;
            txtListTitle.Text = config.ListTitle;
            txtListDescription.Text = config.ListDescription;

            try
            {
                // FindByValue returns null when the stored DefaultSite matches no item, for
                // example a site since deleted. The empty catch then swallows the exception and
                // the list keeps its first item, ALL, selected.
                ddlDefaultSite.Items.FindByValue(config.DefaultSite).Selected = true;
            }
            catch
            { }


            chkIsAutoCompleteSearchKw.Checked = config.IsAutoCompleteSearchKw;
            chkIsShowLatestSearchKeyWord.Checked = config.IsShowLatestSearchKeyWord;
            txtLatestSearchKeyWordList.Text = config.LatestSearchKeyWordList;
            chkIsShowRelateSearchKw.Checked = config.IsShowRelateSearchKw;
            chkIsShowPhoto.Checked = config.IsShowPhoto;
            chkIsSafeFilter.Checked = config.IsSafeFilter;
            txtFilterWords.Text = config.FilterWords;

            chkIsUrlrewrite.Checked = config.IsUrlrewrite;
            txtUrlRewriteRule.Text = config.UrlRewriteRule;

            chkIsShowCateInSearchResult.Checked = config.IsShowCateInSearchResult;
            txtSearchResultTitleLength.Text = config.SearchResultTitleLength.ToString();
            txtSearchResultSummaryLength.Text = config.SearchResultSummaryLength.ToString();
            txtSearchResultPageSize.Text = config.SearchResultPageSize.ToString();
            // Only the value date is selected explicitly; any other stored order leaves the list
            // on its default item.
            if (config.SearchResultOrder == "date")
            {
                try
                {
                    ddlSearchResultOrder.Items.FindByValue(config.SearchResultOrder).Selected = true;
                }
                catch
                { }

            }

            txtCopyRight.Text = config.CopyRight;
            



            //数据处理
            txtLicence.Text = config.Licence;

            txtIndexContentMaxLength.Text = config.IndexContentMaxLength.ToString();
            chkIsAllowExtUpdateIndex.Checked = config.IsAllowExtUpdateIndex;
            txtUpdateIndexDataCount.Text = config.UpdateIndexDataCount.ToString();
            // When no safe code has been stored yet, a freshly generated one is shown. It is
            // persisted only if the administrator then saves the form.
            if (config.ExtUpdateIndexSafecode == string.Empty)
                txtExtUpdateIndexSafecode.Text = CreateSafecode();
            else
                txtExtUpdateIndexSafecode.Text = config.ExtUpdateIndexSafecode;

            chkIsUseExtWords.Checked = config.IsUseExtWords;
            txtLoginCookieSalt.Text = config.LoginCookieSalt;

        }

        /// <summary>
        /// 生成随机安全码
        /// </summary>
        /// <returns></returns>
        private static string CreateSafecode()
        {
            // 16 random bytes from the cryptographic generator give a 32-character lowercase hex
            // string. For example, bytes 0A and FF become "0A-FF" from BitConverter and then
            // "0aff" after the dashes are removed and the text is lowercased.
            byte[] bytes = new byte[16];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            return BitConverter.ToString(bytes).Replace("-", "").ToLower();
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnSave_Click(object sender, System.EventArgs e)
        {
            // Starts as true, so the schema regeneration after Save runs on every save.
            bool needRebuildIndex = true;
            SettingInfo config = SettingFactory.Get();
            config.HomeLogo = txtHomeLogo.Text.Trim();
            config.ListLogo = txtListLogo.Text.Trim();
            config.HomeTitle = txtHomeTitle.Text;
            config.HomeDescription = txtHomeDescription.Text;
            config.ListTitle = txtListTitle.Text;
            config.ListDescription = txtListDescription.Text;
            config.DefaultSite = ddlDefaultSite.SelectedValue;

            config.IsShowLatestSearchKeyWord = chkIsShowLatestSearchKeyWord.Checked;
            config.LatestSearchKeyWordList = txtLatestSearchKeyWordList.Text.Trim();

            config.IsShowRelateSearchKw = chkIsShowRelateSearchKw.Checked;

            config.IsAutoCompleteSearchKw = chkIsAutoCompleteSearchKw.Checked;

            config.IsShowPhoto = chkIsShowPhoto.Checked;

            config.IsSafeFilter = chkIsSafeFilter.Checked;
            config.FilterWords = txtFilterWords.Text.Trim();

            config.IsUrlrewrite = chkIsUrlrewrite.Checked;
            config.UrlRewriteRule = txtUrlRewriteRule.Text.Trim();
            config.IsShowCateInSearchResult = chkIsShowCateInSearchResult.Checked;
            

            // int.Parse throws FormatException on an empty or non-numeric box, which ends the
            // handler before SettingFactory.Save is reached; the same holds for the page size and
            // the index content length below.
            int SearchResultTitleLength = int.Parse(txtSearchResultTitleLength.Text.Trim());
            int SearchResultSummaryLength = int.Parse(txtSearchResultSummaryLength.Text.Trim());
            bool IsUseExtWords = chkIsUseExtWords.Checked;
            // Compares the posted title length, summary length and extended-words flag with the
            // stored values. When any of them differs, all three are copied in and the rebuild
            // flag is set.
            if (config.SearchResultTitleLength != SearchResultTitleLength ||
                config.SearchResultSummaryLength != SearchResultSummaryLength ||
                config.IsUseExtWords != IsUseExtWords)
            {
                config.SearchResultTitleLength = SearchResultTitleLength;
                config.SearchResultSummaryLength = SearchResultSummaryLength;
                config.IsUseExtWords = IsUseExtWords;
                needRebuildIndex = true;

            }


            config.SearchResultPageSize = int.Parse(txtSearchResultPageSize.Text.Trim());
            config.SearchResultOrder = ddlSearchResultOrder.SelectedValue;


            config.CopyRight = txtCopyRight.Text;
            
            //核心数据处理
            config.Licence = txtLicence.Text.Trim();
            config.IndexContentMaxLength = int.Parse(txtIndexContentMaxLength.Text.Trim());
            config.IsAllowExtUpdateIndex = chkIsAllowExtUpdateIndex.Checked;
            
            int UpdateIndexDataCount = 0;
            // Unlike the other numeric fields, an unparsable count falls back to 1000 instead of
            // throwing.
            if (!int.TryParse(txtUpdateIndexDataCount.Text.Trim(), out UpdateIndexDataCount))
                UpdateIndexDataCount = 1000;
            config.UpdateIndexDataCount = UpdateIndexDataCount;
            config.ExtUpdateIndexSafecode = txtExtUpdateIndexSafecode.Text.Trim();
            config.LoginCookieSalt = txtLoginCookieSalt.Text.Trim();
            SettingFactory.Save(config);


            if (needRebuildIndex)
            {
                // SiteToSchema is the call siteedit and sitelist make after site changes;
                // ReLoadSchema follows it here and is called only by this page.
                SiteFactory.SiteToSchema();
                SiteFactory.ReLoadSchema();
            }

            // The alert is followed by a redirect to settings.aspx, so the form is rebuilt through
            // Page_Load's first-load path rather than left as a postback.
            ClientScript.RegisterStartupScript(this.GetType(), "SaveSettingsTips", "<script language=\"javascript\">alert('保存设置信息成功！');window.location.href='settings.aspx';</script>");


        }

     
    }
}
