/*
 * Manages tag words for a logged-in administrator: a searchable, paged list of words, deleting a
 * word together with its generated page, building one word's page, and building the tag index
 * page. On first load the list appears only if a tag database connection string is configured;
 * otherwise an alert sends the browser to tagsettings.aspx. Each listing passes the keyword filter
 * and the pager's current page to TagFactory.GetList, so searching, paging and the row commands
 * all end by calling LoadListData again.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using NortaFen.SiteSearch.Core;

namespace NortaFen.SiteSearch.admin
{
    public partial class tag : System.Web.UI.Page
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
            Security.CheckLoginAndRedirect();
            if (!this.Page.IsPostBack)
            {
                //验证设置是否好
                if (SettingFactory.Get().TagDbConnectionString.Length < 3)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "TagSettingsTips", "<script language=\"javascript\">alert('需先配置好聚合页设置！');window.location.href='tagsettings.aspx';</script>");
                }
                else
                {
                    //载入数据
                    LoadListData();
                }

                //检查专属RSS类型
                if (!SiteFactory.IsExistSpecSite())
                {
                    //创建专属RSS类型
                    SiteFactory.SaveSpecSite();
                }


            }
        }

        /// <summary>
        /// 载入列表信息
        /// </summary>
        private void LoadListData()
        {
            string keyword = txtKeyword.Text.Trim();
            string strWhere = string.Empty;

            if (keyword != string.Empty)
            {
                // Backslashes are removed and single quotes doubled before the keyword goes inside
                // the quoted LIKE pattern; for example, O'Neil becomes word like '%O''Neil%'.
                strWhere = string.Format("word like '%{0}%'", keyword.Replace("\\", "").Replace("'", "''"));
            }


            int PageSize = 20;
            // The page index counts from 1, as btnSearch_Click sets it to 1 for the first page.
            int PageIndex = pager.CurrentPageIndex;
            int Total = 0;
            // Total comes back through ref with the full match count, which the pager needs to
            // work out its page count.
            dgTagManager.DataSource = TagFactory.GetList(PageSize, PageIndex, strWhere, "wordid desc", ref Total);
            dgTagManager.DataBind();
            pager.RecordCount = Total;
            pager.PageSize = PageSize;
            this.pager.CustomInfoText = "记录总数：<font color='blue'><b>" + this.pager.RecordCount.ToString() + "</b></font>";
            this.pager.CustomInfoText += " 总页数：<font color='blue'><b>" + this.pager.PageCount.ToString() + "</b></font>";
            this.pager.CustomInfoText += " 每页：<font color='blue'><b>" + PageSize.ToString() + "</b></font>";
            this.pager.CustomInfoText += " 当前页：<font color='red'><b>" + this.pager.CurrentPageIndex.ToString() + "</b></font>";
        }


        /// <summary>
        /// The page path that TagBuilder.BuildWordHtml writes, e.g. wordid 42 and wordpy "B" give
        /// "/tag/b2/42.html".
        /// </summary>
        public string GetTagUrl(int wordid, string wordpy)
        {
            return "/tag/" + new TagInfo { wordid = wordid, wordpy = wordpy }.tagpath;
        }



        /// <summary>
        /// 命令
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        protected void dgTagManager_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {
            if (e.CommandArgument.ToString() == "DeleteInfo")
            {
                int wordid=int.Parse(dgTagManager.DataKeys[e.Item.ItemIndex].ToString());

               
                //检查是否已经生成过了HTML

                //删除对应文件
                TagInfo tagInfo = TagFactory.Get(wordid);
                if (tagInfo != null)
                {
                    // A lastbuildtime above 0 means BuildHtml has run for the word, since that
                    // command stores a timestamp after building; only then is there a file to
                    // remove.
                    if (tagInfo.lastbuildtime > 0)
                    {
                        // GetTagUrl gives the path that TagBuilder.BuildWordHtml wrote.
                        string pageUrl = GetTagUrl(tagInfo.wordid, tagInfo.wordpy);
                        // Maps the site-relative path to a disk path. The existence check lets the
                        // deletion go on when the file is already gone.
                        pageUrl = Server.MapPath("~" + pageUrl);

                        if (System.IO.File.Exists(pageUrl))
                        {
                            System.IO.File.Delete(pageUrl);
                        }
                    }
                }
               

                // The record is deleted after the file, because the file path is derived from the
                // record's wordid and wordpy.
                TagFactory.Delete(wordid);
                LoadListData();

            }else if (e.CommandArgument.ToString() == "BuildHtml")
            {
                // Builds the word's page and then stores the current time as its build timestamp,
                // which the delete command checks later.
                TagInfo tagInfo = TagFactory.Get(int.Parse(dgTagManager.DataKeys[e.Item.ItemIndex].ToString()));
                TagBuilder.BuildWordHtml(tagInfo);
                TagFactory.UpdateBuildtime(tagInfo.wordid, Utils.DateToTimestamp(DateTime.Now));

                ClientScript.RegisterStartupScript(this.GetType(), "buildHtmlTips", "<script language=\"javascript\">alert('生成成功');</script>");           
                LoadListData();

            }
        }

        protected void dgTagManager_ItemCreated(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                e.Item.Attributes.Add("bgcolor", "#ffffff");
                e.Item.Attributes.Add("onmouseover", "this.bgColor='#EBFFDC';");
                e.Item.Attributes.Add("onmouseout", "this.bgColor='#ffffff';");

                LinkButton key = (LinkButton)e.Item.FindControl("lnkDelete");
                key.Attributes.Add("onclick", "javascript:return confirm('提示:删除后不可恢复．\\r\\n确定删除？');");
            }
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // A new keyword lists its matches from the first page.
            pager.CurrentPageIndex = 1;
            LoadListData();
        }

        protected void lnkBuildIndexHtml_Click(object sender, EventArgs e)
        {
            // TagIndexCount from the settings sets how many of the latest tags the index page is
            // built from.
            int tagIndexCount = SettingFactory.Get().TagIndexCount;

            TagBuilder.BuildIndexHtml(TagFactory.GetLatestListForNew(tagIndexCount));
            ClientScript.RegisterStartupScript(this.GetType(), "buildIndexHtmlTips", "<script language=\"javascript\">alert('生成成功');</script>");           
        }

        protected void pager_PageChanged(object src, Wuqi.Webdiyer.PageChangedEventArgs e)
        {
            // Sets the new page before reloading, because LoadListData reads the pager's current
            // page.
            pager.CurrentPageIndex = e.NewPageIndex;
            this.LoadListData();
        }

    }
}
