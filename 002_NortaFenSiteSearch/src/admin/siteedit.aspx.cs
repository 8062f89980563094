/*
 * Adds or edits one search site, a database source whose table and column names are entered for
 * indexing, according to the action query string value add or edit. On first load, a free licence
 * restricts the page: adding is refused with an alert once one site exists, and five controls for
 * batch size, SQL filters, custom content and build type are disabled. For edit, the stored site
 * then fills the form. Saving either builds a new SiteInfo from the form or updates the one named
 * by usn, saves it through SiteFactory and regenerates the schema. btnLinkDB_Click only tests a
 * connection with the entered database fields and reports the result in a label; it saves nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using NortaFen.SiteSearch.Core;

namespace NortaFen.SiteSearch.admin
{
    public partial class siteedit : System.Web.UI.Page
    {
        /// <summary>
        /// Read from the query string on every access. A value other than add or edit makes
        /// LoadSiteInfo fill nothing and btnSave_Click save nothing before its alert.
        /// </summary>
        public string Action
        {
            get { return SERequest.GetQueryString("action"); }
        }

        /// <summary>
        /// 页面加载函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            Security.CheckLoginAndRedirect();

            if (!this.Page.IsPostBack)
            {

                // Counts the sites from GetAllNotSpec, the same list sitelist shows, against the
                // free allowance of one.
                if (LicenceHelper.Check() == LicenceVersion.Free)
                {
                    List<SiteInfo> siteInfos = SiteFactory.GetAllNotSpec();
                    if (Action == "add" && siteInfos.Count >= 1)
                    {
                        // The script alerts and redirects in the browser; on the server, Page_Load
                        // still goes on to the lines below and to LoadSiteInfo.
                        ClientScript.RegisterStartupScript(this.GetType(), "ChkTips", "<script language=\"javascript\">alert('免费版，最多只能创建1个类型!');window.location.href='sitelist.aspx';</script>");
                    }

                    // Applied for add and edit alike, before the form is filled.
                    this.txtPerIndexRecordCount.Enabled = false;
                    this.txtWhereSql.Enabled = false;
                    this.txtCustomSql.Enabled = false;
                    this.txtCustomContent.Enabled = false;
                    this.chkIndexBuildType.Enabled = false;
                }

                LoadSiteInfo();
            }
        }

        /// <summary>
        /// 加载索引信息
        /// </summary>
        private void LoadSiteInfo()
        {
           
            // For add the form is left empty; only edit loads a stored site.
            if (Action == "edit")
            {

                string usn = SERequest.GetQueryString("usn");
                SiteInfo siteInfo = SiteFactory.Get(usn);
                txtUniqueSiteName.Text = usn;
                txtSiteName.Text = siteInfo.SiteName;
                txtOrderNo.Text = siteInfo.OrderNo.ToString();
                chkIsShowForPc.Checked = siteInfo.IsShowForPc;
                chkIsShowForMobile.Checked = siteInfo.IsShowForMobile;
                txtBoostNo.Text = siteInfo.BoostNo.ToString();
                // A stored IndexBuildType of 1 shows as checked; any other value, such as the 2
                // written when the box is unchecked, shows as unchecked.
                chkIndexBuildType.Checked = (siteInfo.IndexBuildType == 1 ? true : false);
                try
                {
                    // The empty catch covers a stored DBType that matches no radio item, leaving
                    // the list with no selection.
                    rblDBType.Items.FindByValue(siteInfo.DBType).Selected = true;
                }
                catch
                { }
                txtDBHost.Text = siteInfo.DBHost;
                txtDBName.Text = siteInfo.DBName;
                txtDBPort.Text = siteInfo.DBPort;
                txtDBUser.Text = siteInfo.DBUser;
                txtDBPwd.Text = siteInfo.DBPwd;
                txtDBCharset.Text = siteInfo.DBCharset;
                txtDBTable.Text = siteInfo.DBTable;

                txtInfoId.Text = siteInfo.InfoId;
                txtTitle.Text = siteInfo.Title;
                txtContent.Text = siteInfo.Content;
                txtPublishDate.Text = siteInfo.PublishDate;
                txtAuthor.Text = siteInfo.Author;
                // Formatting with "{0}" turns a null ThumbPicUrl into an empty string.
                txtThumbPicUrl.Text = string.Format("{0}", siteInfo.ThumbPicUrl);
                txtTag.Text = siteInfo.Tag;
                txtCustomContent.Text = siteInfo.CustomContent;
                txtUrl.Text = siteInfo.Url;

                txtWhereSql.Text = siteInfo.WhereSql;
                txtCustomSql.Text = siteInfo.CustomSql;

                txtPerIndexRecordCount.Text = siteInfo.PerIndexRecordCount.ToString();



                // Only the value date is selected; any other stored order leaves the list on its
                // default item.
                if (siteInfo.SearchResultOrder == "date")
                {
                    ddlSearchResultOrder.Items.FindByValue(siteInfo.SearchResultOrder).Selected = true;
                }

                // The unique name is the key passed as usn to this and the other admin pages, so
                // it cannot be changed once the site exists.
                txtUniqueSiteName.ReadOnly = true;
            }
        }

        /// <summary>
        /// 保存链接
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnSave_Click(object sender, System.EventArgs e)
        {


            //添加索引
            if (Action == "add")
            {
                // ThumbPicUrl is lowercased without trimming, while Url is both trimmed and
                // lowercased.
                SiteInfo siteInfo = new SiteInfo()
                {
                    UniqueSiteName = this.txtUniqueSiteName.Text.Trim(),
                    SiteName = this.txtSiteName.Text.Trim(),
                    DBType = this.rblDBType.SelectedValue,
                    DBHost = this.txtDBHost.Text.Trim(),
                    DBName = this.txtDBName.Text.Trim(),
                    DBUser = this.txtDBUser.Text.Trim(),
                    DBPwd = this.txtDBPwd.Text.Trim(),
                    DBPort = this.txtDBPort.Text.Trim(),
                    DBCharset = this.txtDBCharset.Text.Trim(),
                    DBTable = this.txtDBTable.Text.Trim(),
                    InfoId = this.txtInfoId.Text.Trim(),
                    Title = this.txtTitle.Text.Trim(),
                    Content = this.txtContent.Text.Trim(),
                    Author = this.txtAuthor.Text.Trim(),
                    ThumbPicUrl = this.txtThumbPicUrl.Text.ToLower(),
                    PublishDate = this.txtPublishDate.Text.Trim(),
                    Tag = this.txtTag.Text.Trim(),
                    Url = this.txtUrl.Text.Trim().ToLower(),
                    CustomContent = this.txtCustomContent.Text.Trim()
                };

                int OrderNo = 1;
                int.TryParse(txtOrderNo.Text.Trim(), out OrderNo);
                siteInfo.OrderNo = OrderNo;

                int BoostNo = 1;
                int.TryParse(txtBoostNo.Text.Trim(), out BoostNo);
                siteInfo.BoostNo = BoostNo;
                // Checked stores 1 and unchecked stores 2, matching how LoadSiteInfo reads the
                // value back.
                siteInfo.IndexBuildType = chkIndexBuildType.Checked ? 1 : 2;
                siteInfo.IsShowForPc = chkIsShowForPc.Checked;
                siteInfo.IsShowForMobile = chkIsShowForMobile.Checked;
                siteInfo.SearchResultOrder = ddlSearchResultOrder.SelectedValue;



                //保存where条件
                siteInfo.WhereSql = txtWhereSql.Text.Trim();
                //保存自定义sql语句
                siteInfo.CustomSql = txtCustomSql.Text.Trim();

                // An empty or unparsable count keeps the default of a new type.
                int PerIndexRecordCount;
                if (int.TryParse(txtPerIndexRecordCount.Text.Trim(), out PerIndexRecordCount))
                {
                    siteInfo.PerIndexRecordCount = PerIndexRecordCount;
                }


                //保存默认的分表id
                siteInfo.IndexNoList.Add(0);
                // Saved with index number 0 already in IndexNoList; sitelist's GetIndexDocCount
                // sums one document count for each entry of that list.
                SiteFactory.Save(siteInfo);
                // The schema is regenerated right after each save, for add here and for edit
                // below.
                SiteFactory.SiteToSchema();

            }
            else if (Action == "edit")
            {
                // Edit reloads the stored site and overwrites only the form's fields on it, so
                // UniqueSiteName and IndexNoList stay as stored.
                SiteInfo siteInfo = SiteFactory.Get(SERequest.GetQueryString("usn"));
                siteInfo.SiteName = this.txtSiteName.Text.Trim();
                siteInfo.DBType = this.rblDBType.SelectedValue;
                siteInfo.DBHost = this.txtDBHost.Text.Trim();
                siteInfo.DBName = this.txtDBName.Text.Trim();
                siteInfo.DBUser = this.txtDBUser.Text.Trim();
                siteInfo.DBPwd = this.txtDBPwd.Text.Trim();
                siteInfo.DBPort = this.txtDBPort.Text.Trim();
                siteInfo.DBCharset = this.txtDBCharset.Text.Trim();
                siteInfo.DBTable = this.txtDBTable.Text.Trim();
                siteInfo.InfoId = this.txtInfoId.Text.Trim();
                siteInfo.Title = this.txtTitle.Text.Trim();
                siteInfo.Content = this.txtContent.Text.Trim();
                siteInfo.Author = this.txtAuthor.Text.Trim();
                siteInfo.ThumbPicUrl = this.txtThumbPicUrl.Text.ToLower();
                siteInfo.PublishDate = this.txtPublishDate.Text.Trim();
                siteInfo.Tag = this.txtTag.Text.Trim();
                siteInfo.Url = this.txtUrl.Text.Trim().ToLower();
                siteInfo.CustomContent = this.txtCustomContent.Text.Trim();

                int OrderNo = 1;
                int.TryParse(txtOrderNo.Text.Trim(), out OrderNo);
                siteInfo.OrderNo = OrderNo;
                int BoostNo = 1;
                int.TryParse(txtBoostNo.Text.Trim(), out BoostNo);
                siteInfo.BoostNo = BoostNo;
                siteInfo.IndexBuildType = chkIndexBuildType.Checked ? 1 : 2;
                siteInfo.IsShowForPc = chkIsShowForPc.Checked;
                siteInfo.IsShowForMobile = chkIsShowForMobile.Checked;
                siteInfo.SearchResultOrder = ddlSearchResultOrder.SelectedValue;

                //保存where条件
                siteInfo.WhereSql = txtWhereSql.Text.Trim();
                //保存自定义sql语句
                siteInfo.CustomSql = txtCustomSql.Text.Trim();

                // An empty or unparsable count keeps the stored one.
                int PerIndexRecordCount;
                if (int.TryParse(txtPerIndexRecordCount.Text.Trim(), out PerIndexRecordCount))
                {
                    siteInfo.PerIndexRecordCount = PerIndexRecordCount;
                }

              
                SiteFactory.Save(siteInfo);
                SiteFactory.SiteToSchema();
            }

            // Registered for every action, then the browser is sent back to sitelist.aspx.
            ClientScript.RegisterStartupScript(this.GetType(), "LinkDbTips", "<script language=\"javascript\">alert('成功保存搜索类型!');window.location.href='sitelist.aspx';</script>");

        }

        /// <summary>
        /// 链接数据库事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnLinkDB_Click(object sender, System.EventArgs e)
        {
            // Only the connection fields are copied into a throwaway SiteInfo, whose
            // DBConnectionString supplies the string the schema provider opens.
            string DbType = rblDBType.SelectedValue;
            SiteInfo siteInfo = new SiteInfo();
            siteInfo.DBType = rblDBType.SelectedValue;
            siteInfo.DBHost = txtDBHost.Text.Trim();
            siteInfo.DBName = txtDBName.Text.Trim();
            siteInfo.DBUser = txtDBUser.Text.Trim();
            siteInfo.DBPwd = txtDBPwd.Text.Trim();
            siteInfo.DBPort = txtDBPort.Text.Trim();
            siteInfo.DBCharset = txtDBCharset.Text.Trim();


            // Only mssql and mysql are handled; any other selected type leaves the label
            // unchanged.
            if (DbType == "mssql")
            {
                SqlSchemaProvider schemaProvider = new SqlSchemaProvider(siteInfo.DBConnectionString);
                if (!schemaProvider.CheckDBConnect())
                {
                    ltlConectDbTips.Text = "无法链接SQL SERVER数据库，请检查： 1，链接字符串是否正确; 2，SQL SERVER服务是否开启!";
                    return;
                }
                ltlConectDbTips.Text = "MSSQL数据库链接成功，请手工填入需要索引的数据表和对应字段";
            }
            else if (DbType == "mysql")
            {
                MySQLSchemaProvider mySQLSchemaProvider = new MySQLSchemaProvider(siteInfo.DBConnectionString);
                if (!mySQLSchemaProvider.CheckDBConnect())
                {
                    ltlConectDbTips.Text = "无法链接MySQL数据库，请检查： 1，链接字符串是否正确; 2，MySql SERVER服务是否开启!";
                    return;
                }
                ltlConectDbTips.Text = "MySql数据库链接成功，请手工填入需要索引的数据表和对应字段";
            }

        }

       
    }
}
