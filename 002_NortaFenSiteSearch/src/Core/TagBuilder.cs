/*
 * Generates static HTML tag pages from templates under data/tagtpl and writes them under the tag
 * folder beside the application's base directory. BuildWordHtml makes one page per word from a
 * fuzzy search of the "ALL" schema plus random tags, BuildIndexHtml writes the tag home page, and
 * BuildListHtml writes paginated list pages for one starting letter. Each build method reads its
 * template, fills named values through a TemplateManager, calls Process and writes the result to a
 * file. A word page's folder is its lowercased pinyin plus the last digit of its wordid, and
 * BuildIndexHtml and TagInfo.tagpath build the same path, so all three must change together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using NortaFen.SearchEngine;
using NortaFen.SearchEngine.Schema;
using NortaFen.SearchEngine.Search;
using NortaFen.SearchEngine.Utils;
using Ader.TemplateEngine;

namespace NortaFen.SiteSearch.Core
{
    /// <summary>
    /// 标签生成
    /// </summary>
    public class TagBuilder
    {
        private SettingInfo settings = SettingFactory.Get();
        private static string _DataPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        /// <summary>
        /// Root folder for every generated page; word pages go in subfolders, letter lists in
        /// tag/&lt;LETTER&gt;/ and the home page at tag/index.html.
        /// </summary>
        private static string _HtmlPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tag");
        /// <summary>
        /// Static initializers run in textual order, so this must stay below _DataPath, which it
        /// reads.
        /// </summary>
        private static string _TemplatePath = System.IO.Path.Combine(_DataPath, "tagtpl");
        /// <summary>
        /// 标签页模板
        /// </summary>
        private static string _TemplateWordFilePath = System.IO.Path.Combine(_TemplatePath, "tag.html");
        /// <summary>
        /// 标签列表页模板
        /// </summary>
        private static string _TemplateListFilePath = System.IO.Path.Combine(_TemplatePath, "taglist.html");
        /// <summary>
        ///  标签主页模板
        /// </summary>
        private static string _TemplateHomeFilePath = System.IO.Path.Combine(_TemplatePath, "tagindex.html");

        /// <summary>
        /// 生成关键词内页
        /// </summary>
        /// <param name="info"></param>
        public static void BuildWordHtml(TagInfo info)
        {
            // A null tag is ignored, and the bool from the batch overload is discarded.
            if (info != null) {
                BuildWordHtml(new List<TagInfo>() { info });
            }
        }

        /// <summary>
        /// 批量生成关键词内页
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool BuildWordHtml(List<TagInfo> list)
        {
            // The "ALL" entry is read from Schemaer.Entries below, so the schemas are reloaded
            // when none are loaded yet.
            if (Schemaer.Entries.Count == 0)
            {
                SiteFactory.ReLoadSchema();
            }

            string savedir = _HtmlPath;
            CreateDirectory(savedir);
            // File.ReadAllText throws if the template file is missing, before any page is written.
            string templatecontent = GetTemplateContent(_TemplateWordFilePath);//模板内容

            // One manager serves every word in the loop; Word, List and RandomList are all set
            // again before each Process, so no word's values reach the next page.
            TemplateManager manager = new TemplateManager(Template.FromString("wordtemplate", templatecontent));

            SchemaEntry schemaEntry = Schemaer.Entries["ALL"].Clone();

            string oldHighlightPreTag = schemaEntry.HighlightPreTag;
            string oldHighlightPostTag = schemaEntry.HighlightPostTag;

            SettingInfo settings = SettingFactory.Get();

            // Highlight tags are blanked on a copy of the "ALL" schema entry that the searches
            // below use, so that tag pages get plain text and the shared entry is left as it is.
            schemaEntry.HighlightPreTag = string.Empty;
            schemaEntry.HighlightPostTag = string.Empty;
            foreach (TagInfo info in list)
            {
                //根据wordid散列目录
                string directory = Path.Combine(savedir, info.wordpy.ToLower() + info.wordid.ToString().Substring(info.wordid.ToString().Length - 1, 1));
                CreateDirectory(directory);
                string savepath = Path.Combine(directory, info.wordid.ToString() + ".html");
                SearchParameter parameter = new SearchParameter();
                parameter.IsFuzzy = true;
                // The checked word is the main query and is also added as an extra query string.
                parameter.QueryString = Utils.QueryStringSafeCheck(info.word);
                // Only the first page of results, TagRecordCount rows, is shown on a tag page.
                parameter.PageSize = settings.TagRecordCount;
                parameter.ExQueryStrings.Add(parameter.QueryString);
                parameter.PageIndex = 1;

                // The searcher is given the cloned entry, so results come back without highlight
                // markup.
                SearchResult result = new Searcher("ALL") { SchemaEntry = schemaEntry }.Search(parameter);

                //赋值替换
                manager.SetValue("Word", info.word);
                // The search result's DataSource is cast to DataTable, and its rows become
                // WordSearchResult items for the template.
                manager.SetValue("List", ConvertSearchResult((DataTable)result.DataSource));

                // Random tags are fetched once per word, so each page gets its own selection at
                // the cost of one database query per word.
                List<TagInfo> random_tagList = TagFactory.GetRandomList(10);//随机词汇列表
                manager.SetValue("RandomList", random_tagList);

                //输出内容
                string htmlcontent = manager.Process();
                
                // An existing page for the same wordid is overwritten.
                WriteHtmlFile(savepath, htmlcontent);
            }

            // This puts back the highlight tags saved before the loop on the copy.
            schemaEntry.HighlightPreTag = oldHighlightPreTag;
            schemaEntry.HighlightPostTag = oldHighlightPostTag;

            // The method returns true whenever it finishes; any failure comes out as an exception,
            // not as false.
            return true;
        }

        /// <summary>
        /// 生成索引
        /// </summary>
        /// <param name="list"></param>
        public static void BuildIndexHtml(List<TagInfo> list)
        {
            string savedir = _HtmlPath;
            CreateDirectory(savedir);
            string templatecontent = GetTemplateContent(_TemplateHomeFilePath);//模板内容

            TemplateManager manager = new TemplateManager(Template.FromString("indextemplate", templatecontent));

            List<WordHomeResult> homeResults = new List<WordHomeResult>();
            WordHomeResult result;
            foreach (TagInfo info in list)
            {
                result = new WordHomeResult();
                result.Word = info.word;
                // The link is relative to the tag folder and matches the save path in
                // BuildWordHtml: wordpy "Shouji", wordid 1234 gives "shouji4/1234.html".
                result.Url = string.Format("{0}/{1}.html", info.wordpy.ToLower() + info.wordid.ToString().Substring(info.wordid.ToString().Length - 1, 1), info.wordid.ToString());
                homeResults.Add(result);
            }

            manager.SetValue("List", homeResults);


            //跳转页
            string[] Letters = new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
            // The template receives the letters A to Z as a list for its jump links.
            List<string> BuildLetters = new List<string>();
            foreach (string letter in Letters) {
                BuildLetters.Add(letter);
            }
            manager.SetValue("Letters", BuildLetters);

            //输出内容
            string htmlcontent = manager.Process();

            // The home page is rewritten in full on every call.
            WriteHtmlFile(Path.Combine(savedir, "index.html"), htmlcontent);
        }

        /// <summary>
        /// 生成词汇开始列表索引
        /// </summary>
        /// <param name="listno"></param>
        /// <param name="list"></param>
        public static void BuildListHtml(string listno, List<TagInfo> list)
        {
            SettingInfo siteset = SettingFactory.Get();

            //转为字符串
            string listno_str = listno.ToUpper();

            string savedir = _HtmlPath;//列表保存目录
            string savelistpath = Path.Combine(savedir, listno_str);
            CreateDirectory(savelistpath);//创建目录

            int totalcount = list.Count;//总数据量
            int pagesize = siteset.TagListCount;//分页大小
            int totalpages = Utils.CalculateTotalPages(totalcount, pagesize);

            //取模板
            string templatecontent = GetTemplateContent(_TemplateListFilePath);//模板内容

            //载入模板
            TemplateManager manager = new TemplateManager(Template.FromString("taglisttemplate", templatecontent));

            string savepath = string.Empty;

            //跳转页
            string[] Letters = new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
            List<string> BuildLetters = new List<string>();
            foreach (string letter in Letters)
            {
                BuildLetters.Add(letter);
            }
            manager.SetValue("Letters", BuildLetters);

            // An empty list still yields one page, so tag/<LETTER>/index.html is always written;
            // BuildPager returns an empty string when there are no records.
            if (totalpages == 0)
                totalpages = 1;

            // Each page is given its own slice of pagesize words of the list (the whole list when
            // pagesize is not positive), with the pager for that page.
            for (int pageindex = 1; pageindex <= totalpages; pageindex++) {
                //赋值替换
                manager.SetValue("Firstpy", listno_str);
                // With pagesize 20, page 3 skips 40 words and takes the next 20.
                manager.SetValue("List", list.Skip((pageindex - 1) * pagesize).Take(pagesize > 0 ? pagesize : totalcount).ToList());
                // Pager links are relative file names inside the letter folder, with page 1 linked
                // as index.html.
                manager.SetValue("Pager", BuildPager(totalcount, pagesize, pageindex, "{0}.html"));
                //输出内容
                string htmlcontent = manager.Process();

                // Page 1 is saved as index.html, not 1.html, to match the "index" link BuildPager
                // makes for page 1.
                if (pageindex == 1) {
                    savepath = Path.Combine(savelistpath, "index.html");
                }
                else {
                    savepath = Path.Combine(savelistpath, pageindex.ToString() + ".html");
                }
                WriteHtmlFile(savepath, htmlcontent);
            }
        }

        #region 辅助方法
        /// <summary>
        /// 创建目录
        /// </summary>
        /// <param name="dirPath"></param>
        private static void CreateDirectory(string dirPath)
        {
            // Directory.CreateDirectory also creates any missing parent folders.
            if (!System.IO.Directory.Exists(dirPath)) {
                System.IO.Directory.CreateDirectory(dirPath);
            }
        }

        /// <summary>
        /// 获取模板内容
        /// </summary>
        /// <param name="templatepath"></param>
        /// <returns></returns>
        private static string GetTemplateContent(string templatepath)
        {
            // A blank path gives an empty template instead of a read; a null path throws on Trim.
            if (templatepath.Trim() == string.Empty)
                return string.Empty;
            return File.ReadAllText(templatepath);
        }

        /// <summary>
        /// 构建分页字符串
        /// </summary>
        /// <param name="totalcount"></param>
        /// <param name="pagesize"></param>
        /// <param name="pageindex"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        private static string BuildPager(int totalcount, int pagesize, int pageindex, string url)
        {
            // With no records there is no pager at all.
            if (totalcount <= 0)
            {
                return string.Empty;
            }

            int totalpages = Utils.CalculateTotalPages(totalcount, pagesize);

            // A single page needs no pager, so nothing is rendered.
            if (totalpages == 1)
            {
                return string.Empty;
            }

            StringBuilder pagerstr = new StringBuilder("");
            // At most 5 page numbers are linked, in a window around the current page: with 12
            // pages, page 8 shows 6 to 10 with 8 marked as current.
            int pagecount = 5;
            if (totalpages < pagecount) {
                pagecount = totalpages;
            }
            // The window starts two pages before the current one and is clamped to the range: with
            // 12 pages, page 11 gives min(9, 8) = 8, showing 8 to 12, and page 2 gives max(1,
            // min(0, 8)) = 1, showing 1 to 5.
            int startpage = Math.Max(1, Math.Min(pageindex - 2, totalpages - pagecount + 1));

            for (int i = startpage; i < startpage + pagecount; i++)
            {
                if (i == pageindex)
                {
                    pagerstr.Append(string.Format("<strong>{0}</strong>", i));
                }
                else
                {
                    // The url is joined into the format string, so its {0} becomes "index" for
                    // page 1 or the page number otherwise, and {1} is the link text; "{0}.html" on
                    // page 3 gives <a href='3.html'>3</a>.
                    pagerstr.Append(string.Format("<a href='" + url + "'>{1}</a>", i == 1 ? "index" : i.ToString(), i));
                }
            }
            return pagerstr.ToString();
        }

        /// <summary>
        /// 输出文件
        /// </summary>
        /// <param name="savePath"></param>
        /// <param name="html"></param>
        private static void WriteHtmlFile(string savePath, string html)
        {
            // File.CreateText creates or truncates the file and writes UTF-8 text.
            StreamWriter sw = File.CreateText(savePath);
            sw.Write(html);
            sw.Close();
        }

        /// <summary>
        /// Only the Title, Content and Url columns are copied, and ThumbPicUrl stays null; a table
        /// without one of these columns makes the row indexer throw.
        /// </summary>
        private static List<WordSearchResult> ConvertSearchResult(DataTable dt)
        {
            List<WordSearchResult> results = new List<WordSearchResult>();
            WordSearchResult result = null;

            foreach (DataRow dr in dt.Rows)
            {
                result = new WordSearchResult();
                result.Title = dr["Title"].ToString();
                result.Content = dr["Content"].ToString();
                result.Url = dr["Url"].ToString();
                results.Add(result);
            }
            return results;
        }
        #endregion
    }


    /// <summary>
    /// 标签页搜索结果
    /// </summary>
    public sealed class WordSearchResult
    {
        /// <summary>
		/// 标题
		/// </summary>
		public string Title { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 缩略图片地址
        /// </summary>
        public string ThumbPicUrl { get; set; }

        /// <summary>
        /// 链接地址
        /// </summary>
        public string Url { get; set; }
    }

    /// <summary>
    /// 标签首页搜索结果
    /// </summary>
    public sealed class WordHomeResult
    {
        /// <summary>
        /// 标签词汇
        /// </summary>
        public string Word { get; set; }
        /// <summary>
        /// 链接地址
        /// </summary>
        public string Url { get; set; }
    }
}
