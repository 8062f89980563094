/*
 * Static helpers for the site pages: hashing, Unix time conversion, paging math and pager HTML,
 * string cutting, keyword cleanup and pinyin initials. BuildPager takes its page count from
 * CalculateTotalPages; the other methods stand alone.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace NortaFen.SiteSearch.Core
{
    /// <summary>
    /// 常用工具方法
    /// </summary>
    public class Utils
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// 字符串的MD5值 (UTF-8, 32位小写十六进制)
        /// </summary>
        public static string MD5(string str)
        {
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                StringBuilder sb = new StringBuilder();
                // Each hash byte becomes two lowercase hex digits, giving 32 characters for the
                // 16-byte hash.
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(str)))
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Unix时间戳(秒)转为本地时间
        /// </summary>
        public static DateTime TimestampToDate(int timestamp)
        {
            // Adds the seconds to the UTC epoch, then converts to local time.
            return UnixEpoch.AddSeconds(timestamp).ToLocalTime();
        }

        /// <summary>
        /// 本地时间转为Unix时间戳(秒)
        /// </summary>
        public static int DateToTimestamp(DateTime date)
        {
            // The value is converted to UTC first; the cast drops fractional seconds toward zero.
            return (int)(date.ToUniversalTime() - UnixEpoch).TotalSeconds;
        }

        /// <summary>
        /// 计算总页数
        /// </summary>
        public static int CalculateTotalPages(int totalCount, int pageSize)
        {
            if (pageSize <= 0)
            {
                return 0;
            }
            // Rounds up: 25 rows at 10 per page give 2 full pages plus 1 for the remainder, so 3;
            // a pageSize of 0 or less gives 0.
            return totalCount / pageSize + (totalCount % pageSize > 0 ? 1 : 0);
        }

        /// <summary>
        /// 生成分页链接, urlFormat 中的 {0} 为页码; 只有一页时返回空字符串
        /// </summary>
        public static string BuildPager(int totalCount, int pageSize, int pageIndex, string urlFormat)
        {
            int totalPages = CalculateTotalPages(totalCount, pageSize);
            if (totalPages <= 1)
            {
                return string.Empty;
            }
            // Out-of-range page numbers are clamped into 1..totalPages before use.
            pageIndex = Math.Max(1, Math.Min(pageIndex, totalPages));
            int start = Math.Max(1, pageIndex - 5);
            // Up to 10 numbers starting five before the current page: with 20 pages and page 8 the
            // links run 3 to 12; near the end the window shortens, so page 20 shows 15 to 20.
            int end = Math.Min(totalPages, start + 9);
            StringBuilder sb = new StringBuilder("<div class=\"pager\">");
            if (pageIndex > 1)
            {
                sb.AppendFormat("<a href=\"{0}\">上一页</a> ", string.Format(urlFormat, pageIndex - 1));
            }
            for (int i = start; i <= end; i++)
            {
                if (i == pageIndex)
                {
                    sb.AppendFormat("<span class=\"current\">{0}</span> ", i);
                }
                else
                {
                    sb.AppendFormat("<a href=\"{0}\">{1}</a> ", string.Format(urlFormat, i), i);
                }
            }
            if (pageIndex < totalPages)
            {
                sb.AppendFormat("<a href=\"{0}\">下一页</a>", string.Format(urlFormat, pageIndex + 1));
            }
            sb.Append("</div>");
            return sb.ToString();
        }

        /// <summary>
        /// 截取字符串，超出长度时截断并加上结尾
        /// </summary>
        public static string CutStr(string str, int length, string tail)
        {
            // Null or empty input is returned as it is; tail is added only when text was cut.
            if (string.IsNullOrEmpty(str) || str.Length <= length)
            {
                return str;
            }
            return str.Substring(0, length) + tail;
        }

        /// <summary>
        /// 去除关键词中会破坏SQL、HTML或查询语法的字符
        /// </summary>
        public static string QueryStringSafeCheck(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }
            // Removes "--" first, then each listed character, then trims; "a'b (c)" becomes "ab
            // c".
            return Regex.Replace(str.Replace("--", ""), "['\"<>;\\\\%&*?()\\[\\]{}~^:!|=]", "").Trim();
        }

        /// <summary>
        /// 从关键词中去除禁止词 (每行一个)
        /// </summary>
        public static string FilterWords(string kw, string filterWords)
        {
            // Each nonblank line of filterWords, trimmed, is removed everywhere in kw in line
            // order, so an earlier removal can join text that a later word then matches.
            foreach (string word in filterWords.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (word.Trim().Length > 0)
                {
                    kw = kw.Replace(word.Trim(), "");
                }
            }
            return kw;
        }

        private static readonly int[] PinyinAreaCodes = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
        private static readonly string PinyinInitials = "ABCDEFGHJKLMNOPQRSTWXYZ";

        /// <summary>
        /// 取汉字拼音的首字母 (按GB2312一级汉字的编码区间), 其他字符不变
        /// </summary>
        public static string GetPinyin(string str)
        {
            Encoding gb2312 = Encoding.GetEncoding("gb2312");
            StringBuilder sb = new StringBuilder();
            foreach (char c in str)
            {
                byte[] bytes = gb2312.GetBytes(c.ToString());
                string initial = c.ToString();
                // Only characters that encode to two bytes in GB2312 are looked up; others, and
                // codes outside every interval, are kept unchanged.
                if (bytes.Length == 2)
                {
                    // Treats the two bytes as one big-endian code and finds i with
                    // PinyinAreaCodes[i] <= code < PinyinAreaCodes[i+1]; PinyinInitials[i] is then
                    // the letter, the 24 bounds making 23 intervals, one per initial.
                    int code = bytes[0] * 256 + bytes[1];
                    for (int i = 0; i < PinyinInitials.Length; i++)
                    {
                        if (code >= PinyinAreaCodes[i] && code < PinyinAreaCodes[i + 1])
                        {
                            initial = PinyinInitials[i].ToString();
                            break;
                        }
                    }
                }
                sb.Append(initial);
            }
            return sb.ToString();
        }
    }
}
