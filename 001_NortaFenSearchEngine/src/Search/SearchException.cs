using System;

namespace NortaFen.SearchEngine.Search
{
    /// <summary>
    /// 搜索错误异常
    /// </summary>
    public class SearchException : Exception
    {
        /// <summary>
        /// 构建搜索错误异常
        /// </summary>
        /// <param name="message"></param>
        public SearchException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// 构建搜索错误异常
        /// </summary>
        /// <param name="message">错误信息</param>
        /// <param name="innerException">内部错误</param>
        public SearchException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
