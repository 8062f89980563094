/*
 * Edits the tag page settings. The first load copies the stored SettingInfo into the form and
 * saves the special site if SiteFactory reports none. Saving reads the current settings again,
 * overwrites the tag fields from the form, stores them, saves the special site, and reloads this
 * page with a confirmation alert.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using NortaFen.SiteSearch.Core;

namespace NortaFen.SiteSearch.admin
{
    public partial class tagsettings : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Security.CheckLoginAndRedirect();

            if (!Page.IsPostBack)
            {
                LoadSettingInfo();
                if (!SiteFactory.IsExistSpecSite())
                {
                    SiteFactory.SaveSpecSite();
                }
            }
        }

        /// <summary>
        /// 加载系统配置信息
        /// </summary>
        private void LoadSettingInfo()
        {
            SettingInfo model = SettingFactory.Get();

            txtTagDbConnectionString.Text = model.TagDbConnectionString;
            try
            {
                // FindByValue returns null when no item matches TagDbType. The resulting exception
                // is swallowed, and the list keeps its default selection.
                ddlTagDbType.Items.FindByValue(model.TagDbType).Selected = true;
            }
            catch { }

            txtTagIndexCount.Text = model.TagIndexCount.ToString();
            txtTagListCount.Text = model.TagListCount.ToString();
            txtTagRecordCount.Text = model.TagRecordCount.ToString();
            txtTagRelatedKwCount.Text = model.TagRelatedKwCount.ToString();
            txtTagRandomKwCount.Text = model.TagRandomKwCount.ToString();
            txtTagViewUrl.Text = model.TagViewUrl;
            chkIsCheckTagScore.Checked = model.IsCheckTagScore;
            txtTagScoreCount.Text = model.TagScoreCount.ToString();
            txtTagScore.Text = model.TagScore.ToString();
        }


        protected void btnSave_Click(object sender, EventArgs e)
        {
            // Starting from the stored settings leaves the fields this page does not edit as they
            // were.
            SettingInfo model = SettingFactory.Get();

            model.TagDbConnectionString = txtTagDbConnectionString.Text;
            model.TagDbType = ddlTagDbType.SelectedValue;
            // int.Parse throws on empty or non-numeric text. Every field is parsed before
            // SettingFactory.Save, so a bad value stops the handler before anything is saved.
            model.TagIndexCount = int.Parse(txtTagIndexCount.Text.Trim());
            model.TagListCount = int.Parse(txtTagListCount.Text.Trim());
            model.TagRecordCount = int.Parse(txtTagRecordCount.Text.Trim());

            model.TagRelatedKwCount = int.Parse(txtTagRelatedKwCount.Text.Trim());
            model.TagRandomKwCount = int.Parse(txtTagRandomKwCount.Text.Trim());
            model.TagViewUrl = txtTagViewUrl.Text.Trim();

            model.IsCheckTagScore = chkIsCheckTagScore.Checked;
            model.TagScoreCount = int.Parse(txtTagScoreCount.Text.ToLower());
            model.TagScore = int.Parse(txtTagScore.Text.Trim());

            SettingFactory.Save(model);

            // SaveSpecSite runs on every save, after the settings are stored, and not only when
            // the site is missing.
            SiteFactory.SaveSpecSite();

            ClientScript.RegisterStartupScript(this.GetType(), "SaveSettingsTips", "<script language=\"javascript\">alert('保存聚合页设置信息成功！');window.location.href='tagsettings.aspx';</script>");
        }
    }
}
