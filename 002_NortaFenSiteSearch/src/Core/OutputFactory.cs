/*
 * Turns search results and tag lists into XML text, and turns XML, objects and tables into JSON.
 * BuildOutputXml is the core path. It picks the schema entry for a site and runs a Searcher with
 * the paging, fuzzy and date-filter settings. It then writes each result row as a doc element,
 * with text fields in CDATA. BuildOutputJson reuses that XML and converts it with Json.NET, so the
 * JSON shape follows the XML elements. ParseDate and GetSiteName adjust each row's date and site
 * fields as the row is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Xml;
using Newtonsoft.Json;
using NortaFen.SearchEngine.Search;
using System.Web.Script.Serialization;
using NortaFen.SearchEngine.Schema;
using System.Web;


namespace NortaFen.SiteSearch.Core
{
    public class OutputFactory
    {
        /// <summary>
        /// Returns one page of results as a full XML document; an empty site selects the "ALL"
        /// schema entry.
        /// </summary>
        public static string BuildOutputXml(string q, int pageIndex, int pageSize, bool isHighlight, bool isFuzzy, string site, string encodingName,int dayfilter,int relatedwords)
        {
            string useSite = site == string.Empty ? "ALL" : site;

            // Highlight tags are changed on this clone rather than on the entry held in
            // Schemaer.Entries, and the clone is what the searcher receives.
            SchemaEntry se = Schemaer.Entries[useSite].Clone();
            string tmPreTag = se.HighlightPreTag;
            string tmPostTag = se.HighlightPostTag;
            // When highlighting is off, the searcher gets empty pre and post tags.
            if (!isHighlight)
            {
                se.HighlightPreTag = string.Empty;
                se.HighlightPostTag = string.Empty;
            }
            StringBuilder xmlBuilder = new StringBuilder("");
            // The declaration states UTF-8 only when no encoding name is given; otherwise it
            // leaves the encoding unstated.
            if(string.IsNullOrEmpty(encodingName))
            {
                xmlBuilder.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            }
            else
            {
                xmlBuilder.AppendLine("<?xml version=\"1.0\"?>");
            }


            try
            {
                SettingInfo setting = SettingFactory.Get();
                SearchParameter parameter = new SearchParameter();
                parameter.IsFuzzy = isFuzzy;
                parameter.PageSize = pageSize;
                parameter.PageIndex = pageIndex;
                parameter.QueryString = q;
                // The extra query list ends up holding only the main query string.
                parameter.ExQueryStrings.Clear();
                parameter.ExQueryStrings.Add(parameter.QueryString);
                if(dayfilter>0)
                {
                    // Limits PublishDate to the range from dayfilter days ago to tomorrow, both as
                    // yyyyMMdd: dayfilter 7 run on the 10th of a month gives the 3rd to the 11th.
                    // Zero or negative values apply no filter.
                    parameter.Filter=new SearchParameter.ResultFilter("PublishDate", DateTime.Now.AddDays(-dayfilter).ToString("yyyyMMdd"), DateTime.Now.AddDays(1).ToString("yyyyMMdd"));
                }
                Searcher searcher = new Searcher(useSite);
                searcher.SchemaEntry = se;
                SearchResult res = searcher.Search(parameter);
                DataTable dt = (DataTable)res.DataSource;


                xmlBuilder.AppendLine("<searchresult>");
                xmlBuilder.AppendLine("  <params>");
                xmlBuilder.AppendLine(string.Format("    <totalrecord>{0}</totalrecord>",res.Count));
                xmlBuilder.AppendLine(string.Format("    <searchtime>{0}</searchtime>",res.Elapsed.TotalSeconds.ToString()));
                xmlBuilder.AppendLine(string.Format("    <pagecount>{0}</pagecount>",res.PageCount));
                xmlBuilder.AppendLine(string.Format("    <syntax><![CDATA[{0}]]></syntax>", res.QuerySyntax));
                xmlBuilder.AppendLine("  </params>");
                xmlBuilder.AppendLine("  <results>");
                foreach (DataRow ri in dt.Rows)
                {
                    xmlBuilder.AppendLine("    <doc>");
                    xmlBuilder.AppendLine(string.Format("      <infoid>{0}</infoid>", ri["InfoId"].ToString()));
                    // Replacing "]]>" with "]]]]><![CDATA[>" splits the text over two CDATA
                    // sections, so text containing "]]>" cannot close the section early and parses
                    // back unchanged.
                    xmlBuilder.AppendLine(string.Format("      <title><![CDATA[{0}]]></title>", ri["Title"].ToString().Replace("]]>", "]]]]><![CDATA[>")));
                    xmlBuilder.AppendLine(string.Format("      <content><![CDATA[{0}]]></content>", ri["Content"].ToString().Replace("]]>", "]]]]><![CDATA[>")));
                    // The parsed DateTime is written with its default ToString, so the format
                    // follows the current culture.
                    xmlBuilder.AppendLine(string.Format("      <publishdate>{0}</publishdate>", ParseDate(ri["PublishDate"].ToString())));
                    xmlBuilder.AppendLine(string.Format("      <author><![CDATA[{0}]]></author>", ri["Author"].ToString().Replace("]]>", "]]]]><![CDATA[>")));
                    xmlBuilder.AppendLine(string.Format("      <thumbpicurl><![CDATA[{0}]]></thumbpicurl>", ri["ThumbPicUrl"].ToString().Replace("]]>", "]]]]><![CDATA[>")));
                    xmlBuilder.AppendLine(string.Format("      <url><![CDATA[{0}]]></url>", ri["Url"].ToString().Replace("]]>", "]]]]><![CDATA[>")));
                    xmlBuilder.AppendLine(string.Format("      <customcontent><![CDATA[{0}]]></customcontent>", ri["CustomContent"].ToString().Replace("]]>", "]]]]><![CDATA[>")));
                    // The row's unique site code is replaced by the site's display name, or by
                    // empty text when no site matches.
                    xmlBuilder.AppendLine(string.Format("      <sitename><![CDATA[{0}]]></sitename>", GetSiteName(ri["UniqueSiteName"].ToString()).Replace("]]>", "]]]]><![CDATA[>")));
                    xmlBuilder.AppendLine("    </doc>");
                }
                xmlBuilder.AppendLine("  </results>");
                xmlBuilder.AppendLine("</searchresult>");
            }
            catch
            {
                throw;
            }
            // The saved tags are put back on the clone; this step is reached only when nothing
            // above threw.
            se.HighlightPreTag = tmPreTag;
            se.HighlightPostTag = tmPostTag;
            return xmlBuilder.ToString();
        }

        /// <summary>
        /// Writes each tag's wordid as plain text and its word and tagurl inside CDATA exactly as
        /// given.
        /// </summary>
        public static string TagOutputXml(List<TagInfo> tags)
        {
            StringBuilder xmlBuilder = new StringBuilder();
            xmlBuilder.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");

            xmlBuilder.AppendLine("<taglist>");
            foreach (TagInfo ti in tags)
            {
                xmlBuilder.AppendLine("  <tag>");
                xmlBuilder.AppendLine(string.Format("    <wordid>{0}</wordid>", ti.wordid));
                xmlBuilder.AppendLine(string.Format("    <word><![CDATA[{0}]]></word>", ti.word));
                xmlBuilder.AppendLine(string.Format("    <tagurl><![CDATA[{0}]]></tagurl>", ti.tagurl));
                xmlBuilder.AppendLine("  </tag>");
            }
            xmlBuilder.AppendLine("</taglist>");
            return xmlBuilder.ToString();
        }

        /// <summary>
        /// Parses the XML from BuildOutputXml and serializes it with Json.NET, so a page with a
        /// single doc gives a doc object rather than an array, and values come out as strings.
        /// </summary>
        public static string BuildOutputJson(string q, int pageIndex, int pageSize, bool isHighlight, bool isFuzzy, string site, string encodingName, int dayfilter, int relatedwords)
        {
            string xmlstr=BuildOutputXml(q,pageIndex,pageSize,isHighlight,isFuzzy,site,encodingName,dayfilter,relatedwords);
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(xmlstr);
            return JsonConvert.SerializeXmlNode(xml);
        }

        public static string XmlToJson(string xml)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities that the input
            // refers to.
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            return JsonConvert.SerializeXmlNode(doc);
        }
        /// <summary>
        /// Tries a normal date parse first, then a whole number passed to Utils.TimestampToDate;
        /// text that fits neither, including empty text, gives DateTime.MinValue.
        /// </summary>
        private static DateTime ParseDate(string sdt)
        {
            DateTime result = DateTime.MinValue;
            if(DateTime.TryParse(sdt,out result))
            {
                return result;
            }
            int i=0;
            if(int.TryParse(sdt,out i))
            {
                return Utils.TimestampToDate(i);
            }
            return result;
        }
        /// <summary>
        /// Linear search of SiteFactory.GetAllNotSpec for the matching unique name, run once per
        /// result row.
        /// </summary>
        private static string GetSiteName(string uniqueSiteName)
        {
            if (string.IsNullOrEmpty(uniqueSiteName)) return string.Empty;
            List<SiteInfo> sites = SiteFactory.GetAllNotSpec();
            foreach (SiteInfo si in sites)
            {
                if (si.UniqueSiteName == uniqueSiteName)
                {
                    return si.SiteName;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Uses JavaScriptSerializer with its default settings.
        /// </summary>
        public static string ToJson(Object obj)
        {
            JavaScriptSerializer jss = new JavaScriptSerializer();
            return jss.Serialize(obj);
        }

        /// <summary>
        /// Builds one dictionary per row, keyed by column name, with every value in string form, so
        /// numbers and dates become JSON strings and DBNull becomes an empty string.
        /// </summary>
        public static string TableToJson(DataTable dt)
        {
            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
            foreach (DataRow dr in dt.Rows)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                foreach (DataColumn dc in dt.Columns)
                {
                    dic.Add(dc.ColumnName, dr[dc].ToString());
                }
                list.Add(dic);
            }
            return ToJson(list);
        }
    }
}
