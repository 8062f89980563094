/*
 * Keeps a shared, in-memory list of extra dictionary words, loaded once from
 * data/dicts/extdict.config under the application base directory and written back on request. The
 * static constructor creates the folder and reads the file. Add, Remove and SaveToFile then work
 * on that same list under the type-wide lock that MethodImplOptions.Synchronized takes for static
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.IO;
using System.Runtime.CompilerServices;

namespace NortaFen.SiteSearch.Core
{
    /// <summary>
    /// 扩展词典
    /// </summary>
    public class DictwordFactory
    {
        /// <summary>
        /// 数据文件存储目录
        /// </summary>
        private static string _DataPath;

        /// <summary>
        /// 词典文件存储目录
        /// </summary>
        private static string _DictPath;

        /// <summary>
        /// 词典文件存储路径
        /// </summary>
        private static string _DictFilePath;

        /// <summary>
        /// 词集合
        /// </summary>
        private static List<string> _dict;

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static DictwordFactory()
        {
            _DataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            _DictPath = Path.Combine(_DataPath, "dicts");
            _DictFilePath = Path.Combine(_DictPath, "extdict.config");
            _dict = new List<string>();

            if (!Directory.Exists(_DictPath))
            {
                Directory.CreateDirectory(_DictPath);
            }

            if (File.Exists(_DictFilePath))
            {
                // Each line of the file becomes one word, and a blank line becomes an empty entry.
                // A repeated line is kept once, in the order it was first seen.
                StreamReader reader = File.OpenText(_DictFilePath);
                string tmp = reader.ReadLine();
                while (tmp != null)
                {
                    if (!_dict.Contains(tmp))
                    {
                        _dict.Add(tmp);
                    }
                    tmp = reader.ReadLine();
                }
                reader.Close();
                reader.Dispose();
            }
        }
        /// <summary>
        /// 获得词集合
        /// </summary>
        public static List<string> Dict
        {
            // Returns the live list itself, not a copy, so changes made through it bypass the lock
            // used by Add, Remove and SaveToFile.
            get { return _dict; }
        }

        /// <summary>
        /// 添加词
        /// </summary>
        /// <param name="word"></param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void Add(string word)
        {
            // Contains keeps duplicates out, using an exact, case-sensitive comparison.
            if (!_dict.Contains(word))
            {
                _dict.Add(word);
            }
        }

        /// <summary>
        /// 移除词
        /// </summary>
        /// <param name="word"></param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void Remove(string word)
        {
            // Removing a word that is not in the list does nothing.
            _dict.Remove(word);
        }

        /// <summary>
        /// 获得词典文件绝对路径
        /// </summary>
        public static string DictFilePath
        {
            get { return _DictFilePath; }
        }

        /// <summary>
        /// 保存字典到文件
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void SaveToFile()
        {
            // An empty list still rewrites an existing file, so removed words stay removed.
            if (_dict.Count == 0 && !File.Exists(_DictFilePath))
            {
                return;
            }
            FileInfo file = new FileInfo(_DictFilePath);
            // CreateText replaces any existing file, and the loop writes one word per line in list
            // order.
            StreamWriter sw = file.CreateText();
            foreach (string word in _dict)
            {
                sw.WriteLine(word);

            }
            sw.Flush();
            sw.Close();
        }
    }
}
