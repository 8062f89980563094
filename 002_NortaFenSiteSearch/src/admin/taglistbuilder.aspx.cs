/*
 * Builds the tag list pages one letter at a time. The step query value indexes the A–Z array, so
 * each request with t=1 renders the list for one letter and then advances Step. BuildType "0"
 * marks that all 26 letters are done. Editions other than Commercial get an alert and a redirect
 * to tag.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using NortaFen.SiteSearch.Core;
using System.Collections.Generic;

namespace NortaFen.SiteSearch.admin
{
    public partial class taglistbuilder : System.Web.UI.Page
    {
        private string _buildType = "1";
        private string _step = "1";

        public string BuildType
        {
            get { return _buildType; }
            set { _buildType = value; }
        }

        public string Step
        {
            get { return _step; }
            set { _step = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Security.CheckLoginAndRedirect();
            
            if (!Page.IsPostBack)
            {
                if (LicenceHelper.Check() != LicenceVersion.Commercial)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "ChkTips", "<script language=\"javascript\">alert('您当前版本不能使用本功能!');window.location.href='tag.aspx';</script>");
                }
                BuildListHtml();
            }
        }


        /// <summary>
        /// 生成列表
        /// </summary>
        private void BuildListHtml()
        {
            string[] pyList = new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
            
            int iType = SERequest.GetQueryInt("t", 0);
            BuildType = iType.ToString();

            // Here the step starts at 0 and serves as an array index, whereas tagbuilder starts it
            // at 1.
            int pos = SERequest.GetQueryInt("step", 0);
            if (iType == 1)
            {
                // Indexes 0 to 25 cover A to Z, so step=26 ends the run.
                if (pos > 25)
                {
                    BuildType = "0"; 
                }
                else
                {
                    int count = 0;
                    SettingInfo s = SettingFactory.Get();
                    string py = pyList[pos];
                    // Only tags whose wordpy equals the letter are fetched, with the settings'
                    // TagListCount and 1 passed. count comes back by reference and is not read
                    // afterwards.
                    List<TagInfo> list = TagFactory.GetList(s.TagListCount, 1, String.Format("wordpy='{0}'", py), string.Empty, ref count);
                    TagBuilder.BuildListHtml(py, list);
                }
            }
            // Step advances for every mode. For example, t=1 with step=0 builds "A" and leaves
            // Step "1".
            pos++;

            Step = pos.ToString();
        }
    }
}
