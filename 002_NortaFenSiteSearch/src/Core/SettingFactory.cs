/*
 * Loads and saves the site settings as one file, data/settings.config under the application base
 * directory, through SerializationHelper.
 */
using System;
using System.IO;
using NortaFen.SearchEngine.Utils;

namespace NortaFen.SiteSearch.Core
{
    /// <summary>
    /// 系统设置的读取与保存 (data/settings.config)
    /// </summary>
    public class SettingFactory
    {
        private static string _SettingPath = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"), "settings.config");

        /// <summary>
        /// 获取系统设置，没有设置文件时返回默认设置
        /// </summary>
        public static SettingInfo Get()
        {
            // A missing file gives default settings instead of an error; nothing is written until
            // Save is called.
            if (!File.Exists(_SettingPath))
            {
                return new SettingInfo();
            }
            return (SettingInfo)SerializationHelper.Load(typeof(SettingInfo), _SettingPath);
        }

        /// <summary>
        /// 保存系统设置
        /// </summary>
        public static void Save(SettingInfo info)
        {
            // Creates the data directory first so saving works when it does not exist yet.
            Directory.CreateDirectory(Path.GetDirectoryName(_SettingPath));
            SerializationHelper.Save(info, _SettingPath);
        }

        /// <summary>
        /// 设置文件的创建时间
        /// </summary>
        public static DateTime GetConfigCreateDate()
        {
            return File.GetCreationTime(_SettingPath);
        }
    }
}
