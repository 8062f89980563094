/*
 * Lists the search sites in a DataGrid for a logged-in administrator and lets each one be deleted.
 * Every load of the list, both on first view and after each delete, also regenerates the schema
 * through SiteFactory.SiteToSchema. Row hover colours and a delete confirmation are attached as
 * grid items are created. GetIndexDocCount is public and returns the total number of documents
 * across a site's index numbers.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using NortaFen.SiteSearch.Core;


namespace NortaFen.SiteSearch.admin
{
    public partial class sitelist : System.Web.UI.Page
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
            Security.CheckLoginAndRedirect();

            if (!this.Page.IsPostBack)
            {
                LoadListData();

            }
        }

        /// <summary>
        /// 载入列表信息
        /// </summary>
        private void LoadListData()
        {
           
            dgSiteList.DataSource = SiteFactory.GetAllNotSpec();
            dgSiteList.DataBind();
            //更新配置
            SiteFactory.SiteToSchema();
        }

        /// <summary>
        /// Sums IndexBuilder.GetIndexDocCount over every number in the site's IndexNoList; a list
        /// of [0, 1] holding 120 and 80 documents gives 200. Any exception, whether from the lookup
        /// or from one index, makes the whole result 0 instead of a partial sum.
        /// </summary>
        public int GetIndexDocCount(string usn)
        {
            try
            {
                int r = 0;
                SiteInfo siteInfo = SiteFactory.Get(usn);
                foreach (int IndexNo in siteInfo.IndexNoList)
                {
                    r+=IndexBuilder.GetIndexDocCount(usn,IndexNo);
                }
                return r;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 命令
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        protected void dgSiteList_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {
            // Matches on CommandArgument, not CommandName. DataKeys gives the clicked row's unique
            // site name, which Delete takes, and the grid is then rebound.
            if (e.CommandArgument.ToString() == "DeleteInfo")
            {
                SiteFactory.Delete(dgSiteList.DataKeys[e.Item.ItemIndex].ToString());
                LoadListData();
            }
        }

        protected void dgSiteList_ItemCreated(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                e.Item.Attributes.Add("bgcolor", "#ffffff");
                e.Item.Attributes.Add("onmouseover", "this.bgColor='#EBFFDC';");
                e.Item.Attributes.Add("onmouseout", "this.bgColor='#ffffff';");

                // Expects every item row to hold a LinkButton named lnkDelete. The confirm returns
                // false on cancel, which stops the postback.
                LinkButton key = (LinkButton)e.Item.FindControl("lnkDelete");
                key.Attributes.Add("onclick", "javascript:return confirm('提示:删除后不可恢复．\\r\\n确定删除？');");
            }
        }


    }
}
