/*
 * Two exceptions for search parameters; both derive directly from Exception, so catching
 * SearchParameterException does not catch SearchParameterValidateException.
 */
using System;

namespace NortaFen.SearchEngine.Search
{
    [Serializable]
    public class SearchParameterException : Exception
    {
        public SearchParameterException(string message)
            : base(message)
        {
        }
    }

    [Serializable]
    public class SearchParameterValidateException : Exception
    {
        public SearchParameterValidateException(string message)
            : base(message)
        {
        }
    }

}
