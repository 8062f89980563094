/*
 * Builds one tag page per request. It reads the last tag id, the build mode and the step from the
 * query string, asks TagFactory for the next tag after that id, renders its HTML and stamps its
 * build time. The outcome is left in the string properties LastId, BuildType and Step, and
 * BuildType "0" means no tag is left to build.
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
    public partial class tagbuilder : System.Web.UI.Page
    {
        private string _lastId = "0";
        private string _buildType = "1";
        private string _step = "1";

        public string LastId
        {
            get { return _lastId; }
            set { _lastId = value; }
        }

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
                BuildHtml();
            }
        }

        /// <summary>
        /// 生成Html
        /// </summary>
        private void BuildHtml()
        {
            int iType = SERequest.GetQueryInt("t", 0);
            BuildType = iType.ToString();

            int iStep = SERequest.GetQueryInt("step", 1);
            // A missing step defaults to 1, so Step becomes "2"; step=4 gives "5".
            iStep++;
            Step = iStep.ToString();//下一步页码
            //生成全部热词页面
            if (iType != 3)
            {
                int t_id = SERequest.GetQueryInt("id", 0);
                // Mode 1 asks GetNext for all tags, and every other mode except 3 passes false.
                // Mode 3 builds nothing and leaves BuildType "3".
                bool isAll = iType == 1 ? true : false;

                TagInfo model = TagFactory.GetNext(t_id, isAll);
                if (model != null)
                {
                    LastId = model.wordid.ToString();
                    TagBuilder.BuildWordHtml(model);
                    // The build time is recorded only after the HTML is written, as a timestamp of
                    // the current time.
                    TagFactory.UpdateBuildtime(model.wordid, Utils.DateToTimestamp(DateTime.Now));
                }
                else
                {
                    BuildType = "0";//全部完成
                }
            }
        }
    }
}
