/*
 * Splits text into words by forward maximum matching against a dictionary built from an embedded
 * word list plus an optional extension file named by Schemaer.ExtDictPath. GetDictionary builds
 * and caches that dictionary under a lock and rebuilds it when the file's path, write time or
 * length changes. Segment and ChineseAnalyzer both read it through GetDictionary, with MatchLength
 * finding the longest word at a position and IsAsciiLetterOrDigit deciding which characters form
 * runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using NortaFen.SearchEngine.Schema;
using NortaFen.SearchEngine.Utils;

namespace NortaFen.WordSegment
{
    /// <summary>
    /// 基于词典的正向最大匹配分词。词典由内置词表和自定义扩展词典组成。
    /// </summary>
    public class WordSegmentV1
    {
        /// <summary>
        /// Guards every static dictionary field below, so the set, its longest length and the file
        /// stamp are read and replaced together.
        /// </summary>
        private static readonly object syncRoot = new object();

        /// <summary>
        /// 内置词表，只加载一次
        /// </summary>
        private static HashSet<string> baseWords;

        /// <summary>
        /// 内置词表加扩展词典的词，加载后不再修改
        /// </summary>
        private static HashSet<string> words;

        /// <summary>
        /// 词典中最长词的长度
        /// </summary>
        private static int maxWordLength;

        /// <summary>
        /// 已加载的扩展词典路径、修改时间和长度，任一变化时重新加载扩展词
        /// </summary>
        private static string extDictPath;
        private static DateTime extDictWriteTime;
        private static long extDictLength;

        /// <summary>
        /// 对字符串进行分词。连续的英文字母和数字为一个词，词典外的汉字单独成词，
        /// 空格和标点各自成为一个单字的词。结果全部为小写。
        /// </summary>
        /// <param name="text">要分词的字符串</param>
        /// <returns>分词结果</returns>
        public List<string> Segment(string text)
        {
            int maxLength;
            HashSet<string> dict = GetDictionary(out maxLength);
            string lower = text.ToLowerInvariant();
            List<string> result = new List<string>();

            int i = 0;
            while (i < lower.Length)
            {
                int length = MatchLength(dict, maxLength, lower, i);
                if (IsAsciiLetterOrDigit(lower[i]))
                {
                    // 字母数字串整体成词，只有更长的词典词（如扩展词 c#）优先
                    int end = i;
                    while (end < lower.Length && IsAsciiLetterOrDigit(lower[end]))
                    {
                        end++;
                    }
                    // Max lets a longer dictionary word beat the run: for "c#" the run "c" has
                    // length 1 and the word 2, so "c#" is taken; a shorter word inside a longer
                    // run, such as "ab" in "abc", loses to the whole run.
                    length = Math.Max(length, end - i);
                }
                else if (length == 0)
                {
                    // No word here: take one character, or two for a surrogate pair so it is never
                    // split; spaces and punctuation come out here as one-character words.
                    length = char.IsSurrogatePair(lower, i) ? 2 : 1;
                }
                result.Add(lower.Substring(i, length));
                i += length;
            }
            return result;
        }

        /// <summary>
        /// 返回从指定位置开始的最长词典词的长度，没有两个字符以上的词时返回 0
        /// </summary>
        private static int MatchLength(HashSet<string> dict, int maxLength, string text, int start)
        {
            // Tries lengths from the longest possible down to 2, so the first hit is the longest;
            // with maxLength 4 and 3 characters left it tests 3, then 2.
            for (int length = Math.Min(maxLength, text.Length - start); length >= 2; length--)
            {
                if (dict.Contains(text.Substring(start, length)))
                {
                    return length;
                }
            }
            return 0;
        }

        /// <summary>
        /// 是否为英文字母或数字
        /// </summary>
        internal static bool IsAsciiLetterOrDigit(char c)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9');
        }

        /// <summary>
        /// 获取当前词典（内置词表加扩展词典，均为小写）。扩展词典的路径或文件修改时间变化时重新加载扩展词。
        /// </summary>
        /// <param name="maxLength">词典中最长词的长度</param>
        /// <returns>词集合，调用者不可修改</returns>
        internal static HashSet<string> GetDictionary(out int maxLength)
        {
            string path = Schemaer.ExtDictPath;
            DateTime writeTime = DateTime.MinValue;
            long length = -1;
            // The file is checked outside the lock; length -1 marks that no extension file exists.
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                FileInfo file = new FileInfo(path);
                writeTime = file.LastWriteTimeUtc;
                length = file.Length;
            }

            lock (syncRoot)
            {
                // The embedded list is read once per process and reused by every rebuild.
                if (baseWords == null)
                {
                    baseWords = new HashSet<string>();
                    using (StreamReader reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(Constants.WORDDICTIONARYPATH), Encoding.UTF8))
                    {
                        AddWords(baseWords, reader);
                    }
                }

                // Rebuilds on the first call or when path, write time or length differ from the
                // stamp of the last build; a removed file moves length to -1 and so also triggers
                // a rebuild without extension words.
                if (words == null || path != extDictPath || writeTime != extDictWriteTime || length != extDictLength)
                {
                    // A new set is filled and only then assigned, so a set already returned to a
                    // caller is never changed.
                    HashSet<string> all = new HashSet<string>(baseWords);
                    if (length >= 0)
                    {
                        // DictwordFactory 以 UTF-8 每行一个词保存扩展词典
                        using (StreamReader reader = new StreamReader(path, Encoding.UTF8))
                        {
                            AddWords(all, reader);
                        }
                    }

                    int max = 0;
                    foreach (string word in all)
                    {
                        max = Math.Max(max, word.Length);
                    }

                    words = all;
                    maxWordLength = max;
                    extDictPath = path;
                    extDictWriteTime = writeTime;
                    extDictLength = length;
                }

                maxLength = maxWordLength;
                return words;
            }
        }

        /// <summary>
        /// 读取每行一个词的词表，去掉首尾空白并转为小写
        /// </summary>
        private static void AddWords(HashSet<string> set, TextReader reader)
        {
            string line = reader.ReadLine();
            while (line != null)
            {
                line = line.Trim().ToLowerInvariant();
                // Blank lines are dropped; duplicates and case variants collapse into one entry.
                if (line.Length > 0)
                {
                    set.Add(line);
                }
                line = reader.ReadLine();
            }
        }
    }
}
