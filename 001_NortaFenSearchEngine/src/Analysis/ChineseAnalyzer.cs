/*
 * Turns a whole text into a Lucene token stream for indexing. It reads the reader to the end,
 * walks every position of the lowercased text and collects tokens into a list, which
 * ListTokenStream then hands out in order. The dictionary and its longest word length come from
 * WordSegmentV1.GetDictionary, so a changed extension dictionary reaches the analyzer on its next
 * call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Lucene.Net.Analysis;
using NortaFen.WordSegment;

namespace NortaFen.SearchEngine.Analysis
{
    /// <summary>
    /// 中文分析器。使用与 WordSegmentV1 相同的词典，在每个位置输出所有以该位置开始的词典词，
    /// 同时输出每个单独的汉字和每个连续的字母数字串，所以分词得到的任一词和任一单字都能匹配到原文。
    /// 词元为小写，偏移为其在原文中的位置；空格和标点不输出。
    /// </summary>
    public class ChineseAnalyzer : Analyzer
    {
        /// <summary>
        /// 读入全部文本并生成词元流
        /// </summary>
        /// <param name="fieldName">字段名（不使用）</param>
        /// <param name="reader">文本</param>
        public override TokenStream TokenStream(string fieldName, TextReader reader)
        {
            int maxLength;
            HashSet<string> dict = WordSegmentV1.GetDictionary(out maxLength);
            string text = reader.ReadToEnd().ToLowerInvariant();
            List<Token> tokens = new List<Token>();

            for (int i = 0; i < text.Length; i++)
            {
                int count = tokens.Count;
                int single = 0;
                // Positions inside an ASCII letter-digit run or on the second half of a surrogate
                // pair are skipped whole, dictionary lookup included, because the run or pair
                // token from an earlier position already covers them.
                bool inRun = i > 0 && WordSegmentV1.IsAsciiLetterOrDigit(text[i - 1]) && WordSegmentV1.IsAsciiLetterOrDigit(text[i]);
                if (inRun || char.IsLowSurrogate(text[i]))
                {
                    continue;
                }

                if (WordSegmentV1.IsAsciiLetterOrDigit(text[i]))
                {
                    // 连续的字母数字串
                    int end = i;
                    while (end < text.Length && WordSegmentV1.IsAsciiLetterOrDigit(text[end]))
                    {
                        end++;
                    }
                    single = end - i;
                }
                else if (char.IsLetterOrDigit(text, i))
                {
                    // 单字
                    single = char.IsSurrogatePair(text, i) ? 2 : 1;
                }
                if (single > 0)
                {
                    tokens.Add(new Token(text.Substring(i, single), i, i + single));
                }

                // 以此位置开始的所有词典词
                for (int length = 2; length <= Math.Min(maxLength, text.Length - i); length++)
                {
                    string word = text.Substring(i, length);
                    // Skips a dictionary word equal to the run or pair just added as the single
                    // token; for a run "c" followed by "#", "c#" (length 2, single 1) is still
                    // added when it is in the dictionary.
                    if (length != single && dict.Contains(word))
                    {
                        Token token = new Token(word, i, i + length);
                        // Only the first token at a position keeps the default increment; later
                        // ones get 0 so they share its position.
                        if (tokens.Count > count)
                        {
                            // 与前一词元起始位置相同
                            token.SetPositionIncrement(0);
                        }
                        tokens.Add(token);
                    }
                }
            }
            return new ListTokenStream(tokens);
        }

        /// <summary>
        /// 依次返回已生成词元的词元流
        /// </summary>
        private sealed class ListTokenStream : TokenStream
        {
            private List<Token> tokens;
            private int index = 0;

            public ListTokenStream(List<Token> tokens)
            {
                this.tokens = tokens;
            }

            public override Token Next()
            {
                return index < tokens.Count ? tokens[index++] : null;
            }
        }
    }
}
