/*
 * Edits the five category names and five category lists of one search site, chosen by the usn
 * query string value. Page_Load checks the login and, on first load only, copies Cate1 to Cate5
 * and CateList1 to CateList5 from SiteFactory.Get into ten text boxes. btnSave_Click loads the
 * same site again, overwrites those ten fields with trimmed input and saves it; every other field
 * stays as it was loaded. After saving, a startup script alerts and returns the browser to
 * sitelist.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using NortaFen.SiteSearch.Core;

namespace NortaFen.SiteSearch.admin
{
    public partial class sitecate : System.Web.UI.Page
    {
        /// <summary>
        /// 页面加载函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            Security.CheckLoginAndRedirect();

            // Filling only on first load keeps the text typed before a postback, which
            // btnSave_Click then reads.
            if (!this.Page.IsPostBack)
            {
                LoadInitData();

            }
        }

       

        private void LoadInitData()
        {
            SiteInfo siteInfo = SiteFactory.Get(SERequest.GetQueryString("usn"));
            txtCate1.Text = siteInfo.Cate1;
            txtCate2.Text = siteInfo.Cate2;
            txtCate3.Text = siteInfo.Cate3;
            txtCate4.Text = siteInfo.Cate4;
            txtCate5.Text = siteInfo.Cate5;

            txtCateList1.Text = siteInfo.CateList1;
            txtCateList2.Text = siteInfo.CateList2;
            txtCateList3.Text = siteInfo.CateList3;
            txtCateList4.Text = siteInfo.CateList4;
            txtCateList5.Text = siteInfo.CateList5;
        }

        /// <summary>
        /// 保存分类
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnSave_Click(object sender, System.EventArgs e)
        {
            // Reloading the stored site on save, instead of building a new SiteInfo, keeps every
            // field this page does not show.
            SiteInfo siteInfo = SiteFactory.Get(SERequest.GetQueryString("usn"));
            siteInfo.Cate1 = txtCate1.Text.Trim();
            siteInfo.Cate2 = txtCate2.Text.Trim();
            siteInfo.Cate3 = txtCate3.Text.Trim();
            siteInfo.Cate4 = txtCate4.Text.Trim();
            siteInfo.Cate5 = txtCate5.Text.Trim();

            siteInfo.CateList1 = txtCateList1.Text.Trim();
            siteInfo.CateList2 = txtCateList2.Text.Trim();
            siteInfo.CateList3 = txtCateList3.Text.Trim();
            siteInfo.CateList4 = txtCateList4.Text.Trim();
            siteInfo.CateList5 = txtCateList5.Text.Trim();
            SiteFactory.Save(siteInfo);
            ClientScript.RegisterStartupScript(this.GetType(), "LinkDbTips", "<script language=\"javascript\">alert('分类保存成功!');window.location.href='sitelist.aspx';</script>");

        }

        /// <summary>
        /// 绑定分类类型下拉选项
        /// </summary>
        /// <param name="ddl"></param>
        private void BindDropDownListData(DropDownList ddl, ColumnSchema[] cs)
        {
            // Binds a column array so each column's Name is both the text and the value. A
            // placeholder with an empty value is then put at index 0, so a list left unchosen
            // posts an empty string.
            ddl.DataTextField = "Name";
            ddl.DataValueField = "Name";
            ddl.DataSource = cs;
            ddl.DataBind();
            ddl.Items.Insert(0, new ListItem("请选择字段", ""));
        }
    }
}
