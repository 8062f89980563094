/*
 * Imports tags typed one per line. Each non-blank word that TagFactory does not already hold is
 * stored with the upper-cased first letter of its pinyin and a build time of 0, and then the
 * browser returns to tag.aspx. On load, editions other than Commercial get an alert and a redirect
 * to tag.aspx.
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
    public partial class tagimport : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Security.CheckLoginAndRedirect();
            if (LicenceHelper.Check() != LicenceVersion.Commercial)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "ChkTips", "<script language=\"javascript\">alert('您当前版本不能使用本功能!');window.location.href='tag.aspx';</script>");
            }
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            // Lines are split on CRLF only. A line of spaces survives RemoveEmptyEntries and is
            // dropped by the trim check below.
            string[] sArray = txtWords.Text.Trim().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string kw in sArray)
            {
                string word = kw.Trim();
                if (word == "")
                {
                    continue;
                }
                if (TagFactory.Exist(word))
                {
                    continue;
                }
                TagInfo model = new TagInfo()
                {
                    word=word
                };
                string pinyin = Utils.GetPinyin(word).ToLower();
                // This letter, such as "B" for a pinyin starting with "b", is the wordpy value
                // that taglistbuilder filters on.
                model.wordpy = pinyin.Substring(0, 1).ToUpper();
                model.lastbuildtime = 0;//索引设置为时间戳，索引时用做下次索引时间，默认填为0

                TagFactory.Add(model);
            }
            Response.Redirect("tag.aspx");
        }
    }
}
