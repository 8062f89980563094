/*
 * Holds one result page's rows, total hit count, elapsed seconds as text and pager HTML.
 */
using System.Data;

namespace NortaFen.SiteSearch.Core
{
    public class SearchResultInfo
    {
        public DataTable ResultData { get; set; }
        public int ResultCount { get; set; }
        public string ResultTime { get; set; }
        public string PagerHtml { get; set; }
    }
}
