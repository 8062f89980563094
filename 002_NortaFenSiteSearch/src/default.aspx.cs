using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NortaFen.SiteSearch.Core;

namespace NortaFen.SiteSearch
{
    public partial class _default : PageBase
    {
        /// <summary>
        /// Stays null on postbacks, because it is only built in the first-request branch.
        /// </summary>
        public SearchHomeModel SearchModel;
        public SettingInfo settings = SettingFactory.Get();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                SearchModel = new SearchHomeModel();
                SearchModel.CopyRight = settings.CopyRight;
                SearchModel.SearchPageUrl = settings.SearchPageUrl;
                SearchModel.PageTitle = settings.HomeTitle;
                SearchModel.PageDescription = settings.HomeDescription;
                SearchModel.UrlRewrite = settings.IsUrlrewrite;
            }
        }
    }
    /// <summary>
    /// Holds the home page values that Page_Load copies from the settings.
    /// </summary>
    public class SearchHomeModel
    {
        public string PageTitle { get; set; }
        public string PageDescription { get; set; }
        public string SearchPageUrl { get; set; }
        public string CopyRight { get; set; }
        public bool UrlRewrite { get; set; }
    }
}
