/*
 * Serializable exception for index errors that carries only a message.
 */
using System;

namespace NortaFen.SearchEngine.Index
{
    /// <summary>索引异常</summary>
    [Serializable]
    public class IndexException : Exception
    {
        public IndexException(string message) : base(message) { }
    }
}
