/*
 * Data holder for one search hit in a result list; every field, including PublishDate, is a
 * preformatted string.
 */
namespace NortaFen.SiteSearch.Core
{
    /// <summary>
    /// 搜索结果列表中的一条记录
    /// </summary>
    public class SearchResultModel
    {
        public string USN { get; set; }
        public string SiteName { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public string ThumbPicUrl { get; set; }
        public string Url { get; set; }
        public string PublishDate { get; set; }
        public string CustomContent { get; set; }
        public string Author { get; set; }
        public string Tag { get; set; }
    }
}
