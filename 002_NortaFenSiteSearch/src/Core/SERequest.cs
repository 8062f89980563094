/*
 * Reads request parameters from the current HTTP context, turning absent values into an empty
 * string or the caller's default; every method needs HttpContext.Current to be set.
 */
using System;
using System.Text;
using System.Web;

namespace NortaFen.SiteSearch.Core
{
    /// <summary>
    /// 请求参数读取
    /// </summary>
    public class SERequest
    {
        /// <summary>
        /// 查询字符串参数值，不存在时返回空字符串
        /// </summary>
        public static string GetQueryString(string name)
        {
            return HttpContext.Current.Request.QueryString[name] ?? string.Empty;
        }

        /// <summary>
        /// 按指定编码解码原始查询字符串中的参数值
        /// </summary>
        public static string GetQueryString(string name, string encodingName)
        {
            // Works on the raw query so the value can be decoded with a chosen encoding; the first
            // pair whose name matches ignoring case wins, and pairs without a name or '=' are
            // skipped.
            string query = HttpContext.Current.Request.Url.Query.TrimStart('?');
            foreach (string pair in query.Split('&'))
            {
                int i = pair.IndexOf('=');
                if (i > 0 && string.Equals(pair.Substring(0, i), name, StringComparison.OrdinalIgnoreCase))
                {
                    return HttpUtility.UrlDecode(pair.Substring(i + 1), Encoding.GetEncoding(encodingName));
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 查询字符串中的整数参数，不是整数时返回默认值
        /// </summary>
        public static int GetQueryInt(string name, int defValue)
        {
            int i;
            // Any non-integer text, including empty or overflowing input, yields defValue.
            return int.TryParse(GetQueryString(name), out i) ? i : defValue;
        }

        /// <summary>
        /// 查询字符串或表单参数值，不存在时返回空字符串
        /// </summary>
        public static string GetString(string name)
        {
            string value = GetQueryString(name);
            // The query string wins; an empty query value falls back to the form field.
            return value.Length > 0 ? value : HttpContext.Current.Request.Form[name] ?? string.Empty;
        }

        /// <summary>
        /// 查询字符串或表单中的整数参数，不是整数时返回默认值
        /// </summary>
        public static int GetInt(string name, int defValue)
        {
            int i;
            return int.TryParse(GetString(name), out i) ? i : defValue;
        }
    }
}
