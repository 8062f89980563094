/*
 * A serializable record of a member's name and password, stored by MemberFactory; membername also
 * names the file. Both fields default to empty strings.
 */
using System;
using NortaFen.SearchEngine.Search;

namespace NortaFen.SiteSearch.Core
{
    [Serializable]
    public class MemberInfo
    {

        private string _membername = string.Empty;
        public string membername
        {
            get { return _membername; }
            set { _membername = value; }
        }
        private string _memberpwd = string.Empty;
        public string memberpwd
        {
            get { return _memberpwd; }
            set { _memberpwd = value; }
        }

       

       
    }
}
