/*
 * Runs an index update in steps chosen by the flag query value. When external updates are enabled,
 * access requires the safe code; otherwise it requires the admin login. With flag=1 the page
 * batch-builds the index for one site or for every non-special site, then redirects to flag=2.
 * Other flag values only copy the query values into Flag, USN and SafeCode.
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
    public partial class updateindex : System.Web.UI.Page
    {
        /// <summary>
        /// The settings are read once, when the page object is created, so the access check and the
        /// batch size use the same values.
        /// </summary>
        private SettingInfo settings = SettingFactory.Get();
        private string _flag = string.Empty;
        private string _usn = string.Empty;
        private string _safecode=string.Empty;

        /// <summary>
        /// 索引进度标识 0-未开始 1-进行中 2-已完成
        /// </summary>
        public string Flag
        {
            get { return _flag; }
            set { _flag = value; }
        }

        public string USN
        {
            get { return _usn; }
            set { _usn = value; }
        }
        public string SafeCode
        {
            get { return _safecode; }
            set { _safecode = value; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (settings.IsAllowExtUpdateIndex)
            {
                string safeCode = SERequest.GetQueryString("safecode");
                if (safeCode != settings.ExtUpdateIndexSafecode)
                {
                    Response.Write("当前你启用了外部更新索引（自动更新），为避免冲突，不能后台手工更新索引，请从外部更新（如计划任务等）索引，且请提供正确的安全码！<br />");
                    Response.Write("如果希望在后台手工更新索引，请先在系统设置->索引设置处，取消选中‘是否允许外部调用更新索引功能’。");
                    // Response.End stops the request here, so a safe code that differs from the
                    // setting never reaches UpdateIndex.
                    Response.End();
                }
            }
            else
            {
                Security.CheckLoginAndRedirect();
            }

            if (!Page.IsPostBack)
            {
                UpdateIndex();
            }
        }

        private void UpdateIndex()
        {
            string safecode=SERequest.GetQueryString("safecode");
            SafeCode=safecode;
            
            int iFlag = SERequest.GetQueryInt("flag", 0);
            string usn=SERequest.GetQueryString("usn");
            Flag = iFlag.ToString();
            USN=usn;

            int iupdateCount = settings.UpdateIndexDataCount;

            if (iFlag == 1)//第2步，每次只创建指定的记录数
            {
                if (usn != "")
                {
                    // Each site gets one batch sized by UpdateIndexDataCount, and an empty usn
                    // walks GetAllNotSpec instead.
                    IndexBuilder.BatchBuild(SiteFactory.Get(usn), iupdateCount, 0);
                }
                else
                {
                    foreach (SiteInfo s in SiteFactory.GetAllNotSpec())
                    {
                        IndexBuilder.BatchBuild(s, iupdateCount, 0);
                    }
                }
                // The safe code is carried, URL-encoded, into the flag=2 request so that an
                // external caller passes the check again.
                Response.Redirect("updateindex.aspx?flag=2&safecode="+HttpUtility.UrlEncode(safecode));
            }
        }

        /// <summary>
        /// Sums the document counts of each index number listed for the site, and any exception
        /// yields 0.
        /// </summary>
        private int GetIndexDocCount(string usn)
        {
            try
            {
                int iCount = 0;
                SiteInfo model = SiteFactory.Get(usn);
                foreach (int i in model.IndexNoList)
                {
                    iCount += IndexBuilder.GetIndexDocCount(usn,i);
                }
                return iCount;
            }
            catch { return 0; }
        }
    }
}
