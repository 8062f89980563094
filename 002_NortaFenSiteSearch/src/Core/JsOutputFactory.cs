/*
 * Stores output templates as .config files under data/jsoutput and renders search results through
 * them. GetAll, Get, Save and Delete read and write a template file by its UniqueJsName.
 * BuildOutputHtml searches the template's site, fills each hit's HTML-encoded fields into the
 * template and optionally turns each line into a document.write call. It then re-encodes the text
 * when the template asks for gb2312.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.Web;
using NortaFen.SearchEngine.Search;
using NortaFen.WordSegment;
namespace NortaFen.SiteSearch.Core
{
    public class JsOutputFactory
    {

        private static string _DataPath;
        private static string _OutputPath; 

        /// <summary>
        /// Runs once before first use and creates the output folder when it is missing.
        /// </summary>
        static JsOutputFactory()
        {
            _DataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            _OutputPath = Path.Combine(_DataPath, "jsoutput");
            if (!Directory.Exists(_OutputPath))
            {
                Directory.CreateDirectory(_OutputPath);
            }
        }

        /// <summary>
        /// Tries every file in the folder regardless of extension. Files that fail to load are
        /// skipped silently, so the list holds only the templates that loaded.
        /// </summary>
        public static List<JsOutputInfo> GetAll()
        {
            List<JsOutputInfo> infos = new List<JsOutputInfo>();
            DirectoryInfo theFolder = new DirectoryInfo(_OutputPath);
            JsOutputInfo info = null;
            foreach (FileInfo file in theFolder.GetFiles())
            {
                try
                {
                    info = (JsOutputInfo)NortaFen.SearchEngine.Utils.SerializationHelper.Load(typeof(JsOutputInfo), file.FullName);
                    infos.Add(info);
                }
                catch (Exception)
                {
                }
            }

            return infos;
        }

        /// <summary>
        /// Returns null when the file is missing or cannot be loaded.
        /// </summary>
        public static JsOutputInfo Get(string uniqueJsName)
        {
            string configPath = Path.Combine(_OutputPath, uniqueJsName + ".config");
            JsOutputInfo info = null;
            try
            {
                info = (JsOutputInfo)NortaFen.SearchEngine.Utils.SerializationHelper.Load(typeof(JsOutputInfo), configPath);
            }
            catch { }
            return info;
        }
        /// <summary>
        /// Does nothing when the file does not exist.
        /// </summary>
        public static void Delete(string uniqueJsName)
        {
            string configPath = Path.Combine(_OutputPath, uniqueJsName + ".config");
            if (File.Exists(configPath))
            {
                File.Delete(configPath);
            }
        }

        /// <summary>
        /// The file name comes from UniqueJsName, so the name must be set before saving.
        /// </summary>
        public static void Save(JsOutputInfo info)
        {
            string fullPath = Path.Combine(_OutputPath, info.UniqueJsName + ".config");
            NortaFen.SearchEngine.Utils.SerializationHelper.Save(info, fullPath);
        }

        /// <summary>
        /// q is the query and count is the number of hits to render. js == 1 emits document.write
        /// calls, day &gt; 0 limits results to recent days, and w == 1 segments the query first. A
        /// null info gives an empty string.
        /// </summary>
        public static string BuildOutputHtml(JsOutputInfo info, string q, int count, int js, int day, int w)
        {
            if (info == null)
            {
                return string.Empty;
            }
            // Clears the highlight tags on the entry handed to the Searcher and puts them back
            // after rendering.
            var entry = NortaFen.SearchEngine.Schema.Schemaer.Entries[info.Site].Clone();
            var highlightPre = entry.HighlightPreTag;
            var highlightPost = entry.HighlightPostTag;
            entry.HighlightPreTag = string.Empty;
            entry.HighlightPostTag = string.Empty;
            //转换为JS
            StringBuilder sb = new StringBuilder(@"");
            try
            {
                string words = string.Empty;
                // Segmented words of two or more characters are joined without separators, so
                // segments "ab", "c", "de" give "abde". If none qualify, the original q is
                // searched.
                if (w == 1)
                {
                    var pos = new WordSegmentV1().Segment(q);
                    foreach (string word in pos.ToArray())
                    {                        
                        if (word.Length >= 2)
                        {
                            words += word;
                        }
                    }
                }
                SearchParameter para = new SearchParameter();
                para.IsFuzzy = true;
                // One extra row is requested because the loop drops the first hit. With count 5,
                // six rows are fetched and rows 2 to 6 are rendered.
                para.PageSize = count + 1;
                para.PageIndex = 1;
                para.QueryString = string.IsNullOrEmpty(words) ? q : words;
                if (day > 0)
                {
                    // Keeps hits whose PublishDate lies between day days ago and tomorrow,
                    // compared as yyyyMMdd strings.
                    para.Filter = new SearchParameter.ResultFilter("PublishDate", DateTime.Now.AddDays(-day).ToString("yyyyMMdd"), DateTime.Now.AddDays(1).ToString("yyyyMMdd"));
                }

                // ExQueryStrings is reset so that it holds only the query being searched.
                para.ExQueryStrings.Clear();
                para.ExQueryStrings.Add(para.QueryString);
                DataTable dt = (DataTable)new Searcher(info.Site) { SchemaEntry = entry }.Search(para).DataSource;
                int i = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    i++;
                    if (i == 1)
                        continue;
                    // Each hit fills a fresh copy of the template with HTML-encoded values.
                    // {mobileurl} becomes empty when the results have no MobileUrl column.
                    string title = info.JsTemplateStr;
                    title = title.Replace("{infoid}", HttpUtility.HtmlEncode(dr["InfoId"].ToString()));
                    title = title.Replace("{title}", HttpUtility.HtmlEncode(dr["Title"].ToString()));
                    title = title.Replace("{content}", HttpUtility.HtmlEncode(dr["Content"].ToString()));
                    title = title.Replace("{publishdate}", HttpUtility.HtmlEncode(ParseDate(dr["PublishDate"].ToString()).ToString()));
                    title = title.Replace("{author}", HttpUtility.HtmlEncode(dr["Author"].ToString()));
                    title = title.Replace("{thumbpic}", HttpUtility.HtmlEncode(dr["ThumbPicUrl"].ToString()));
                    title = title.Replace("{url}", HttpUtility.HtmlEncode(dr["Url"].ToString()));
                    title = title.Replace("{mobileurl}", HttpUtility.HtmlEncode(dt.Columns.Contains("MobileUrl") ? dr["MobileUrl"].ToString() : string.Empty));
                    sb.Append(title);

                }
            }
            catch { throw; }
            entry.HighlightPreTag = highlightPre;
            entry.HighlightPostTag = highlightPost;
            string outStr = string.Empty;
            // Any js value other than 1 returns the filled template text as is.
            if (js == 1)
            {
                outStr = TransferContentToJs(sb.ToString());
            }
            else
            {
                outStr = sb.ToString();
            }
            return ConvertStrEncode(outStr, info.EncodingName);
        }

     

        /// <summary>
        /// Same rule as the index side: a date string first, then an integer timestamp, otherwise
        /// DateTime.MinValue.
        /// </summary>
        private static DateTime ParseDate(string sdt)
        {
            DateTime dt = DateTime.MinValue;
            if (DateTime.TryParse(sdt, out dt))
            {
                return dt;
            }
            int i = 0;
            if (int.TryParse(sdt, out i))
            {
                return Utils.TimestampToDate(i);
            }
            return dt;
        }
        /// <summary>
        /// Splits on CR and LF and drops blank pieces, including the empty piece between a CR and
        /// an LF. Each remaining line becomes a document.write call with JavaScript string
        /// escaping. Whitespace-only content gives "".
        /// </summary>
        private static string TransferContentToJs(string content)
        {
            StringBuilder sb = new StringBuilder();
            if (content.Trim().Length == 0)
            {
                return string.Empty;
            }
            foreach (string str in content.Split(new char[] { '\r', '\n' }))
            {
                if (str.Trim() != string.Empty)
                {
                    sb.Append(string.Format("document.write(\"{0}\");", HttpUtility.JavaScriptStringEncode(str)));

                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// For "gb2312", the text is converted through gb2312 bytes and decoded back, so characters
        /// gb2312 cannot represent are replaced. Other encoding names return the text unchanged,
        /// and null or empty input gives "".
        /// </summary>
        private static string ConvertStrEncode(string str, string encodingName)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }
            if (encodingName == "gb2312")
            {
                Encoding e1 = Encoding.GetEncoding("gb2312");
                byte[] b1 = Encoding.UTF8.GetBytes(str);
                byte[] b2 = Encoding.Convert(Encoding.UTF8, e1, b1);
                return e1.GetString(b2);
            }
            return str;
        }      

    }
}
