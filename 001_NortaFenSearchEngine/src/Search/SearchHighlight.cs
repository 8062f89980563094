using System;
using System.Linq;
using System.Text;
using Lucene.Net.Highlight;
using NortaFen.SearchEngine.Schema;
using NortaFen.WordSegment;
using Lucene.Net.Search;
using Lucene.Net.Analysis;
using System.IO;
using NortaFen.SearchEngine.Utils;

namespace NortaFen.SearchEngine.Search
{
    /// <summary>
    /// Marks query words in result text with caller-supplied tags. Text longer than fragmentSize is
    /// first cut to its best scoring fragment.
    /// </summary>
    public sealed class SearchHighlight
    {
        /// <summary>
        /// 获取包含匹配关键字高亮结果的字符串
        /// </summary>
        /// <param name="text">文本字符串</param>
        /// <param name="query">查询器</param>
        /// <param name="preTag">前置标记</param>
        /// <param name="postTag">后置标记</param>
        /// <param name="fragmentSize">返回高亮处字符串的大小</param>
        /// <param name="queryString">查询的字符串</param>
        /// <returns>被高亮处理过的字符串</returns>
        public static string BreakHighlightString(string text, Query query, string preTag, string postTag, int fragmentSize,string queryString)
        {
            // because a term in a phrase query could be highlighted even if its other terms are not highlighted
            // so a hack:break the whole phrase only into individual terms
            //
            // 为什么在 七匹狼 男装乐天 查询的时候 尽然会将 匹狼 PH 高亮
            // 因为 七匹狼 拆分成了 匹狼
            // 办法: 查询的字符串 七匹狼 先从当前文本 text 中替换成高亮字符串
            string leftStr = "╔";
            // These characters are temporary markers. They are swapped for preTag and postTag only
            // after all words are marked, so tag text is never searched for a word.
            string rightStr = "╗";

            //字符串转成全小写才能实现 高亮字符串不区分大小写
            text = text.ToLower();

            // Short text is marked in full. Longer text goes through the Lucene highlighter first.
            if (text.Length <= fragmentSize)
            {
                if (Schemaer.IndexWordSegmentMode == "single") //单字分词 查询的时候 不进行分割
                {
                    // The search uses the lowercased query, but the inserted word keeps the
                    // query's own case, while the rest of the text stays lowercase.
                    text = text.Replace(queryString.ToLower(), leftStr + queryString + rightStr);
                }
                else
                {
                    WordSegmentV1 ws1 = new WordSegmentV1();
                    string[] wss = ws1.Segment(queryString).ToArray(); //将查询的字符串进行切割

                    foreach (string wsStr in wss)
                    {
                        // A single space and separator or stop words are skipped, so common
                        // characters are not marked all through the text.
                        if (wsStr != " " && !CommonUtils.IsStopword(wsStr))
                        {
                            text = text.Replace(wsStr.ToLower(), leftStr + wsStr + rightStr);
                        }
                    }
                }


                text = text.Replace(leftStr, preTag);
                text = text.Replace(rightStr, postTag);
                return text;
            }
            else
            {
                // SpaceCharFormatter returns terms unchanged, so the highlighter only picks the
                // fragment and the marking comes from the replacements below.
                Highlighter highLight = new Highlighter(new SpaceCharFormatter(), new QueryScorer(query));
                //设置显示的长度
                highLight.SetTextFragmenter(new SimpleFragmenter(fragmentSize));
                TokenStream tkn = Schemaer.Analyzer.TokenStream(text, new StringReader(text));

                // At most one fragment is returned, with no separator.
                string result = highLight.GetBestFragments(tkn, text, 1, "");

                if (result.Trim() == string.Empty)
                {
                    // If no fragment scores, the result is the first fragmentSize characters of
                    // the lowercased text, unmarked. For example, 300 characters with fragmentSize
                    // 100 gives the first 100.
                    return (text.Length > fragmentSize ? text.Substring(0, fragmentSize) : text);
                }

                if (Schemaer.IndexWordSegmentMode == "single") //单字分词 查询的时候 不进行分割
                {
                    result = result.Replace(queryString.ToLower(), leftStr + queryString + rightStr);
                }
                else
                {
                    WordSegmentV1 ws1 = new WordSegmentV1();
                    string[] wss = ws1.Segment(queryString).ToArray(); //将查询的字符串进行切割

                    foreach (string wsStr in wss)
                    {
                        if (wsStr != " " && !CommonUtils.IsStopword(wsStr))
                        {
                            result = result.Replace(wsStr.ToLower(), leftStr + wsStr + rightStr);
                        }
                    }
                }

                //尽快完成替换操作,所以这个顺序不能放在高亮操作之前,因为左符号会以独自词出现在分词中
                //替换成高亮的html格式

                result = result.Replace(leftStr, preTag);
                result = result.Replace(rightStr, postTag);

                return result;
            }
        }
    }
}
