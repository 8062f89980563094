using System;
using System.Collections.Generic;
using System.Web;
using System.IO;

namespace NortaFen.SiteSearch.Core
{
    /// <summary>
    /// 错误日志
    /// </summary>
    public class ErrorLogger
    {
        
        private static string _DataPath;

        private static string _ErrorPath;

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static ErrorLogger()
        {
            // Error files go to data/errors under the base directory, which is created when the
            // class is first used.
            _DataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            _ErrorPath = Path.Combine(_DataPath, "errors");
            if (!Directory.Exists(_ErrorPath))
            {
                Directory.CreateDirectory(_ErrorPath);
            }
        }

        /// <summary>
        /// 保存错误日志到文件
        /// </summary>
        public static void SaveError(System.Exception e)
        {
            try
            {
                // Only these fields of the exception reach the file, copied into a serializable
                // ErrorInfo.
                ErrorInfo info = new ErrorInfo();
                info.HelpLink = e.HelpLink;
                info.Message  = e.Message;
                info.Source   = e.Source;
                info.StackTrace  = e.StackTrace;
                // TargetSite is null for an exception that was never thrown; the
                // NullReferenceException is swallowed below and nothing is logged. A null e ends
                // the same way.
                info.TargetSite = e.TargetSite.ToString();

                // A dashless GUID gives each error its own file name, so errors do not overwrite
                // one another.
                string guid = Guid.NewGuid().ToString().Replace("-", "");

               string filePath  = Path.Combine(_ErrorPath, guid + ".config");
               
                NortaFen.SearchEngine.Utils.SerializationHelper.Save(info, filePath);
            }
            catch 
            {
                
               
            }
        }
    }

    /// <summary>
    /// String properties start as empty strings, but SaveError assigns exception values that may be
    /// null.
    /// </summary>
    [Serializable]
    public class ErrorInfo
    {
        private string _Message = string.Empty;
        /// <summary>
        /// Get the message associated with the exception that occurred.
        /// </summary>
        public string Message
        {
            get { return _Message; }
            set { _Message = value; }
        }

        private string _StackTrace = string.Empty;
        /// <summary>
        /// Stack Trace
        /// </summary>
        public string StackTrace
        {
            get { return _StackTrace; }
            set { _StackTrace = value; }
        }
                
        private string _HelpLink = string.Empty;
        /// <summary>
        /// Link to Help File.
        /// </summary>
        public string HelpLink
        {
            get { return _HelpLink; }
            set { _HelpLink = value; }
        }

        private string _Source = string.Empty;
        /// <summary>
        /// get or set the name of the application or object that is the source of the exception
        /// </summary>
        public string Source
        {
            get { return _Source; }
            set { _Source = value; }
        }

        private string _TargetSite = string.Empty;

        /// <summary>
        /// Target site where it occurred
        /// </summary>
        public string TargetSite
        {
            get { return _TargetSite; }
            set { _TargetSite = value; }
        }

        /// <summary>
        /// Defaults to the moment the ErrorInfo is built; SaveError keeps that default.
        /// </summary>
        private DateTime _ErrorDate = DateTime.Now;
        /// <summary>
        /// 错误产生时间
        /// </summary>
        public DateTime ErrorDate
        {
            get { return _ErrorDate; }
            set { _ErrorDate = value; }
        }


    }
}
