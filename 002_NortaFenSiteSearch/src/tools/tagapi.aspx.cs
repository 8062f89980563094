/*
 * Serves tag lists as JSON or XML. After a licence check it reads the query values and picks hot,
 * random or latest tags from TagFactory. It writes them as a taglist JSON object, or as the XML
 * built by OutputFactory.TagOutputXml. For JSON, each item is reduced to wordid, word and tagurl
 * by ConvertApiList.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NortaFen.SiteSearch.Core;
using Newtonsoft.Json;

namespace NortaFen.SiteSearch.tools
{
    /// <summary>
    /// TAG接口，tagapi.aspx
    /// 支持参数
    /// q 查询搜索关键词
    /// c 返回结果条数，默认10条
    /// r 结果模式，默认1，即按搜索数量排序，2为随机输出，3为最近利用搜索关键词
    /// json 是否导出json格式结果，默认1，如果是0为XML格式结果
    /// </summary>
    public partial class tagapi : System.Web.UI.Page
    {
        protected  void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                //检测授权信息
                if (LicenceHelper.Check() == 0)
                {
                    // A licence result of 0 writes a refusal message, and Response.End stops the
                    // page there.
                    Response.Write("您的授权版本不能使用TAG接口！");
                    Response.Flush();
                    Response.End();
                }
                // Loads the schema entries if none are loaded yet.
                if (NortaFen.SearchEngine.Schema.Schemaer.Entries.Count == 0)
                {
                    SiteFactory.ReLoadSchema();
                }
                string q = SERequest.GetString("q");
                int c = SERequest.GetInt("c",10);
                int r = SERequest.GetInt("r",1);
                int json = SERequest.GetInt("json",1);
                // The count is capped at 1000; for example, c=5000 returns at most 1000 tags.
                if (c > 1000)
                {
                    c = 1000;
                }
                // Any r other than 1, 2 or 3 leaves list null. ConvertApiList then returns an
                // empty list, so the JSON body is {"taglist":[]}.
                List<TagInfo> list = null;
                if (r == 1)//1为按最热排序使用
                {
                     list = TagFactory.GetSearchTagList(q, c);
                }
                else if(r == 2)//2为随机输出
                {
                     list = TagFactory.GetRandomList(c);
                }
                else if (r == 3)//3为最近利用搜索关键词
                {
                    list = TagFactory.GetLatestListForNew(c);
                }
                // Clear drops anything already buffered, so only the tag output is sent.
                Response.Clear();
                if (json == 1)
                {
                    string jsonStr = JsonConvert.SerializeObject(ConvertApiList(list));
                    string resJson = "{\"taglist\":" + jsonStr + "}";
                    Response.ContentType = "text/plain";
                    Response.Write(resJson);
                }
                else
                {
                    string xml = OutputFactory.TagOutputXml(list);
                    Response.ContentType = "text/xml";
                    Response.Write(xml);
                }
                Response.Flush();
                Response.End();
            }
        }
        /// <summary>
        /// Copies wordid, word and tagurl of each tag into a TagApiModel, so only those three
        /// fields are serialized. A null list yields an empty list.
        /// </summary>
        private List<TagApiModel> ConvertApiList(List<TagInfo> list)
        {
            List<TagApiModel> res = new List<TagApiModel>();//转换后的输出
            if (list == null)
            {
                return res;
            }
            TagApiModel item;
            foreach (var tag in list)
            {
                item = new TagApiModel();
                item.wordid = tag.wordid;
                item.word = tag.word;
                item.tagurl = tag.tagurl;
                res.Add(item);
            }
            return res;
        }
    }
    /// <summary>
    /// The string properties start as empty strings; ConvertApiList overwrites them with each tag's
    /// values.
    /// </summary>
    public class  TagApiModel
    {
        public int wordid { get; set; }
        public string word { get; set; } = "";
        public string tagurl { get; set; } = "";
    }
}
