/*
 * Stores member accounts as one .config file per member name under data/members, loading and
 * saving them through SerializationHelper. GetAll returns every member file that loads, and Get
 * returns one member by name or null. Delete removes a member's file when it exists.
 */
using System;
using System.IO;
using System.Collections.Generic;
namespace NortaFen.SiteSearch.Core
{
    public class MemberFactory
    {
        private static string _DataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        private static string _MemberPath = Path.Combine(_DataPath, "members");  

        /// <summary>
        /// Expects the members folder to exist, because DirectoryInfo.GetFiles throws when it does
        /// not. Files that fail to load are skipped.
        /// </summary>
        public static List<MemberInfo> GetAll()
        {
            List<MemberInfo> infos = new List<MemberInfo>();
            DirectoryInfo theFolder = new DirectoryInfo(_MemberPath);
            MemberInfo info = null;
            foreach (FileInfo file in theFolder.GetFiles())
            {
                try
                {
                    info = (MemberInfo)NortaFen.SearchEngine.Utils.SerializationHelper.Load(typeof(MemberInfo), file.FullName);
                    infos.Add(info);
                }
                catch { }
            }
            return infos;
        }

        /// <summary>
        /// Logs a load failure through ErrorLogger and returns null, including when the member does
        /// not exist.
        /// </summary>
        public static MemberInfo Get(string membername)
        {
            string configPath = Path.Combine(_MemberPath, membername + ".config");
            MemberInfo info = null;
            try
            {
                info = (MemberInfo)NortaFen.SearchEngine.Utils.SerializationHelper.Load(typeof(MemberInfo), configPath);
            }
            catch (Exception ex)
            {
                ErrorLogger.SaveError(ex);
            }
            return info;
        }
        public static void Delete(string membername)
        {
            string configPath = Path.Combine(_MemberPath, membername + ".config");
            if (File.Exists(configPath))
            {
                File.Delete(configPath);
            }
        }

        /// <summary>
        /// The file name comes from membername, so saving under a new name leaves the old file in
        /// place.
        /// </summary>
        public static void Save(MemberInfo info)
        {            
            string fullPath = Path.Combine(_MemberPath, info.membername + ".config");
            NortaFen.SearchEngine.Utils.SerializationHelper.Save(info, fullPath);            
        }


    }
}
