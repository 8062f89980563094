/*
 * Converts an HTML fragment to plain text; null or empty input gives an empty string.
 */
using System.Text.RegularExpressions;
using System.Web;

namespace NortaFen.SiteSearch.Core
{
    public class HtmlHelper
    {
        /// <summary>
        /// 去除HTML标记，解码实体并合并空白
        /// </summary>
        public static string StripHtml(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return string.Empty;
            }
            // Script and style blocks go first together with their content; \1 makes the closing
            // tag match the opening name.
            string text = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1>", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            text = Regex.Replace(text, "<[^>]*>", string.Empty);
            // Decoding after tag removal keeps encoded &lt; text from being stripped as a tag.
            text = HttpUtility.HtmlDecode(text);
            return Regex.Replace(text, @"\s+", " ").Trim();
        }
    }
}
