/*
 * Reads a batch of records from a site's SQL Server or MySQL table, maps each row onto the search
 * schema's columns and adds the batch to the site's current index. BatchBuild builds the query
 * from the site settings and fetches rows above the stored position. It passes each row through
 * CutContent and the Parse helpers, writes the whole table through one Indexer, then saves the new
 * position back on the site. When the current index holds more documents than the per-index limit,
 * the site moves on to the next index number and the schemas are regenerated. The static
 * constructor creates the data/indexfiles folder before the class is first used.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;
using NortaFen.SearchEngine.Index;
using NortaFen.SearchEngine.Schema;
using NortaFen.SearchEngine.Utils;
namespace NortaFen.SiteSearch.Core
{
	public class IndexBuilder
	{

        /// <summary>
        /// The application's "data" folder; _IndexPath is its "indexfiles" subfolder. Both are set
        /// once in the static constructor.
        /// </summary>
        private static string _DataPath;
        private static string _IndexPath; 

        /// <summary>
        /// Runs once, before the first use of any static member, and creates the index folder when
        /// it does not exist yet.
        /// </summary>
        static IndexBuilder()
        {
            _DataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            _IndexPath = Path.Combine(_DataPath, "indexfiles");
            if (!Directory.Exists(_IndexPath))
            {
                Directory.CreateDirectory(_IndexPath);
            }
        }
        #region Build

      

        /// <summary>
        /// 把站点中定义的数据表数据写入到索引文件中
        /// </summary>
        public static int BatchBuild(SiteInfo site, int count, int step)
        {            
            // Fetches up to count rows whose id column is greater than site.LastIndexDocId, in
            // ascending id order, and returns how many rows were written, or 0 when nothing was
            // written. Each successful call advances LastIndexDocId, so repeated calls walk the
            // table batch by batch.
            SettingInfo settings = SettingFactory.Get();
            
            // When no schema entries are loaded, the site schemas are reloaded before the Indexer
            // is created from the site name.
            if (Schemaer.Entries.Count == 0)
            {
                SiteFactory.ReLoadSchema();
            }            

            // The index name is the site name followed by the current index number. For example,
            // site "news" with CurrentIndexNo 3 writes to "news3".
            Indexer indexer = new Indexer(site.UniqueSiteName,site.UniqueSiteName + site.CurrentIndexNo);
            SchemaEntry entry = indexer.SchemaEntry;
            // An empty table with the schema's columns. Rows are collected here and handed to the
            // indexer in a single Add after the query loop.
            DataTable schemaTable = indexer.GetEntryTableSchema();
            // Stays 0 when no row sets it.
            int lastDocId = 0;

            // A failed query or row closes the indexer, so its write lock does not block later batches.
            try
            {
                // DBType selects the dialect: "mssql" limits the rows with TOP and "mysql" with
                // LIMIT. Any other value runs no query, so schemaTable stays empty and the method
                // returns 0 below.
                if (site.DBType == "mssql")
                {
                    using (SqlConnection con = new SqlConnection(site.DBConnectionString))
                    {
                        // Placeholders: {0} row count, {1} table, {2} last indexed id, {3} id
                        // column, {4} the optional WhereSql prefixed with " and ". For example,
                        // count 100, table news, position 500, column id and no WhereSql give
                        // "SELECT TOP 100 * FROM news where id > 500 order by id asc".
                        string sql = "SELECT TOP {0} " + (site.DBColumnList == string.Empty ? "*" : site.DBColumnList) + " FROM {1} where {3} > {2}{4} order by {3} asc";
                        sql = string.Format(sql, count, site.DBTable, site.LastIndexDocId, site.InfoId, site.WhereSql == string.Empty ? string.Empty : " and " + site.WhereSql);
                        // A non-empty CustomSql replaces the generated query entirely. In it {0}
                        // is LastIndexDocId and {1} is count, the reverse of the generated
                        // template's order.
                        sql = site.CustomSql == string.Empty ? sql : string.Format(site.CustomSql, site.LastIndexDocId, count);

                        SqlCommand cmd = new SqlCommand(sql);
                        cmd.Connection = con;
                        con.Open();
                        DataSet ds = new DataSet();
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        // Fill loads every row into memory, so the connection can be closed before
                        // the rows are processed.
                        da.Fill(ds);
                        con.Close();
                        DataRow row = null;

                        // Only the first result set is read.
                        DataTable records = ds.Tables[0];
                        int ri = 0;
                        foreach (DataRow dr in records.Rows)
                        {
                            // HTML is stripped before the empty check, so content made only of
                            // markup counts as empty when IsNotIndexEmptyContent is set.
                            string sContent = HtmlHelper.StripHtml(dr[site.Content].ToString());
                            if (site.IsNotIndexEmptyContent && string.IsNullOrEmpty(sContent))
                            {
                                continue;
                            }
                            // Skipped rows are not counted, so the position is always taken from an indexed row.
                            ri++;

                            row = schemaTable.NewRow();
                            // The id column must parse as an int. A non-numeric value throws, and
                            // the catch below then closes the indexer and rethrows.
                            int infoid = int.Parse(dr[site.InfoId].ToString());
                            row["UniqueSiteName"] = site.UniqueSiteName;
                            row["InfoId"] = infoid;
                            row["Title"] = HtmlHelper.StripHtml(dr[site.Title].ToString());
                            row["Content"] = CutContent(sContent);
                            // A null publish date is passed as "", which ParseDate turns into
                            // DateTime.MinValue.
                            row["PublishDate"] = ParseDate(dr.IsNull(site.PublishDate) ? "" : dr[site.PublishDate].ToString());
                            // For optional mappings, an empty column name in the site settings
                            // stores an empty string instead of reading a column.
                            row["Author"] = site.Author == string.Empty ? string.Empty : dr[site.Author].ToString();
                            row["ThumbPicUrl"] = ParseThumbPicUrl(site.ThumbPicUrl,dr, records.Columns,site);
                            row["Tag"] = site.Tag == string.Empty ? string.Empty : dr[site.Tag].ToString();
                            row["Summary"] = site.Summary == string.Empty ? string.Empty : dr[site.Summary].ToString();
                            row["Url"] = ParseUrl(site.Url, dr, records.Columns,site);                        
                            row["CustomContent"] = ParseCustomContent(site.CustomContent, dr, records.Columns);
                            row["Cate1"] = site.Cate1 == string.Empty ? string.Empty : dr[site.Cate1].ToString();
                            row["Cate2"] = site.Cate2 == string.Empty ? string.Empty : dr[site.Cate2].ToString();
                            row["Cate3"] = site.Cate3 == string.Empty ? string.Empty : dr[site.Cate3].ToString();
                            row["Cate4"] = site.Cate4 == string.Empty ? string.Empty : dr[site.Cate4].ToString();
                            row["Cate5"] = site.Cate5 == string.Empty ? string.Empty : dr[site.Cate5].ToString();
                            schemaTable.Rows.Add(row);

                            // IndexBuildType 1 records the resume id only at every tenth indexed
                            // row. With 25 indexed rows, lastDocId is the id of the 20th, so rows
                            // 21–25 are added now and also read again by the next batch. Other
                            // types record every row, so lastDocId ends at the last indexed id.
                            if (site.IndexBuildType == 1)
                            {
                                if (ri % 10 == 0)
                                {
                                    lastDocId = infoid;
                                }
                            }
                            else
                            {
                                lastDocId = infoid; 
                            }
                        }
                    }
                }
                else if (site.DBType == "mysql")
                {
                    // Row mapping is identical to the SQL Server branch; only the query text
                    // differs.
                    using (MySqlConnection con = new MySqlConnection(site.DBConnectionString))
                    {
                        // The same placeholders as the SQL Server template, but the row limit is a
                        // trailing "limit {0}".
                        string sql = "SELECT " + (site.DBColumnList == string.Empty ? "*" : site.DBColumnList) + " FROM {1} where {3} > {2}{4} order by {3} asc limit {0}";
                        sql = string.Format(sql, count, site.DBTable, site.LastIndexDocId, site.InfoId, site.WhereSql == string.Empty ? string.Empty : " and " + site.WhereSql);
                        // The same CustomSql rule applies: {0} is the position and {1} is the
                        // count.
                        sql = site.CustomSql == string.Empty ? sql : string.Format(site.CustomSql, site.LastIndexDocId, count);

                        MySqlCommand cmd = new MySqlCommand(sql);
                        cmd.Connection = con;
                        con.Open();
                        DataSet ds = new DataSet();
                        MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                        da.Fill(ds);
                        con.Close();
                        DataRow row = null;

                        DataTable records = ds.Tables[0];
                        int ri = 0;
                        foreach (DataRow dr in records.Rows)
                        {
                            string sContent = HtmlHelper.StripHtml(dr[site.Content].ToString());
                            if (site.IsNotIndexEmptyContent && string.IsNullOrEmpty(sContent))
                            {
                                continue;
                            }
                            // Skipped rows are not counted, so the position is always taken from an indexed row.
                            ri++;

                            row = schemaTable.NewRow();
                            int infoid = int.Parse(dr[site.InfoId].ToString());
                            row["UniqueSiteName"] = site.UniqueSiteName;
                            row["InfoId"] = infoid;
                            row["Title"] = HtmlHelper.StripHtml(dr[site.Title].ToString());
                            row["Content"] = CutContent(sContent);
                            row["PublishDate"] = ParseDate(dr.IsNull(site.PublishDate) ? "" : dr[site.PublishDate].ToString());
                            row["Author"] = site.Author == string.Empty ? string.Empty : dr[site.Author].ToString();
                            row["ThumbPicUrl"] = ParseThumbPicUrl(site.ThumbPicUrl, dr, records.Columns, site);
                            row["Tag"] = site.Tag == string.Empty ? string.Empty : dr[site.Tag].ToString();
                            row["Summary"] = site.Summary == string.Empty ? string.Empty : dr[site.Summary].ToString();
                            row["Url"] = ParseUrl(site.Url, dr, records.Columns, site);
                            row["CustomContent"] = ParseCustomContent(site.CustomContent, dr, records.Columns);
                            row["Cate1"] = site.Cate1 == string.Empty ? string.Empty : dr[site.Cate1].ToString();
                            row["Cate2"] = site.Cate2 == string.Empty ? string.Empty : dr[site.Cate2].ToString();
                            row["Cate3"] = site.Cate3 == string.Empty ? string.Empty : dr[site.Cate3].ToString();
                            row["Cate4"] = site.Cate4 == string.Empty ? string.Empty : dr[site.Cate4].ToString();
                            row["Cate5"] = site.Cate5 == string.Empty ? string.Empty : dr[site.Cate5].ToString();
                            schemaTable.Rows.Add(row);

                            // Same resume-position rule as the SQL Server branch: every tenth row
                            // for type 1, otherwise every row.
                            if (site.IndexBuildType == 1)
                            {
                                if (ri % 10 == 0)
                                {
                                    lastDocId = infoid;
                                }
                            }
                            else
                            {
                                lastDocId = infoid;
                            }
                        }
                    }
                }
            }
            catch
            {
                // The indexer is closed before the exception propagates, so a failed batch does
                // not leave it open.
                indexer.Close();
                throw;
            }

            // Type 1 writes nothing unless the batch has at least 10 rows. A batch of 7 returns 0
            // and leaves the position unchanged, so those rows are fetched again later. Other
            // types stop only on an empty batch.
            if (site.IndexBuildType == 1)
            {
                if (schemaTable.Rows.Count < 10)
                {
                    indexer.Close();
                    return 0;
                }
            }
            else if (schemaTable.Rows.Count == 0)
            {
                indexer.Close();
                return 0;
            }

            if (schemaTable.Rows.Count > 0)
            {
                // All rows are written in one call. The indexer is closed before GetIndexDocCount
                // opens another Indexer on the same index name.
                indexer.Add(schemaTable,site.BoostNo,site.IndexBuildType);
                indexer.Close();

                // The position and timestamp advance only after the write has succeeded.
                site.LastIndexDocId = lastDocId;
                site.LastIndexDate = DateTime.Now;
                
                bool rebuildSchema = false;
                // Rollover: with PerIndexRecordCount 10000 and 10050 documents in "news3",
                // CurrentIndexNo becomes 4 and 4 is appended to IndexNoList. A failed count yields
                // 0, which never triggers rollover.
                if (GetIndexDocCount(site.UniqueSiteName, site.CurrentIndexNo) > site.PerIndexRecordCount)
                {
                    site.CurrentIndexNo += 1;
                    site.IndexNoList.Add(site.CurrentIndexNo);
                    rebuildSchema = true;
                }

                site.IsBuildIndex = true;
                // The site is saved with its new position and index number; the schemas are
                // regenerated only when the index number changed.
                SiteFactory.Save(site);

                if (rebuildSchema)
                {
                    SiteFactory.SiteToSchema();
                }
            }

            return schemaTable.Rows.Count;
        }

        /// <summary>
        /// Opens the index usn + indexNo with a third constructor argument of false, reads its
        /// document count and closes it. Any exception yields 0, so an error looks the same as an
        /// empty index.
        /// </summary>
        public static int GetIndexDocCount(string usn,int indexNo)
        {
            try
            {
                Indexer indexer = new Indexer(usn,usn+indexNo, false);
                int count = indexer.GetDocumentCount();
                indexer.Close();
                return count;
            }
            catch { return 0; }
        }

        /// <summary>
        /// Tries a date string first, then an integer converted by Utils.TimestampToDate. Anything
        /// else, including "", yields DateTime.MinValue.
        /// </summary>
        private static DateTime ParseDate(string sdt)
        {
            DateTime dt = DateTime.MinValue;
            if (DateTime.TryParse(sdt, out dt))
            {
                return dt;                
            }            
            int i = 0;
            if (int.TryParse(sdt, out i))
            {
                return Utils.TimestampToDate(i);
            }
            return dt;
        }

        /// <summary>
        /// Fills the template's tokens in order: {infoid}, the date tokens, {tag}, then a {column}
        /// token for each non-null column. Tokens not matched are left in the URL as written.
        /// </summary>
        private static string ParseUrl(string url,DataRow dr, DataColumnCollection dcc,SiteInfo site)
        {
            url = url.Replace("{infoid}", dr[site.InfoId].ToString());
            // When the publish date is null, the date tokens stay in the URL literally. An
            // unparseable date gives MinValue, so {year} becomes 1.
            if (!dr.IsNull(site.PublishDate))
            {
                DateTime pdt = ParseDate(dr[site.PublishDate].ToString());                
                // For a March date, {month} and {monthm} give 3 and {monthmm} gives 03. Replacing
                // {month} cannot touch {monthm} or {monthmm}, because the closing brace does not
                // match.
                url = url.Replace("{year}", pdt.Year.ToString());
                url = url.Replace("{month}", pdt.Month.ToString());
                url = url.Replace("{day}", pdt.Day.ToString());
                // The % prefix makes "M" and "d" one-letter custom formats; alone they would be
                // standard date patterns.
                url = url.Replace("{monthm}", pdt.ToString("%M"));
                url = url.Replace("{monthmm}", pdt.ToString("MM"));
                url = url.Replace("{dayd}", pdt.ToString("%d"));
                url = url.Replace("{daydd}", pdt.ToString("dd"));
            }

            if (site.Tag != string.Empty && dr[site.Tag] != DBNull.Value)
            {
                url = url.Replace("{tag}", dr[site.Tag].ToString());
            }
            
            // Tokens use lower-case column names. The value lookup by the lower-case name still
            // finds a mixed-case column, because DataRow name lookup falls back to a
            // case-insensitive match.
            foreach (DataColumn dc in dcc)
            {
                if (!dr.IsNull(dc.ColumnName))
                {                    
                    url = url.Replace("{" + dc.ColumnName.ToLower() + "}", dr[dc.ColumnName.ToLower()].ToString());
                }
            }

            return url;
        }

        /// <summary>
        /// Returns an empty string unless at least one column referenced in the template has a
        /// non-empty value. For example, "{pic}" with an empty pic column gives "" rather than a
        /// bare template. Otherwise ParseUrl fills every token.
        /// </summary>
        private static string ParseThumbPicUrl(string url,DataRow dr, DataColumnCollection dcc,SiteInfo site)
        {
            if (url == string.Empty)
            {
                return string.Empty;
            }
            bool ok = false;
            foreach (DataColumn dc in dcc)
            {
                if (!dr.IsNull(dc.ColumnName) &&  url.IndexOf("{"+ dc.ColumnName.ToLower() +"}") >=0 && dr[dc.ColumnName.ToLower()].ToString() != string.Empty)
                {
                    ok = true;
                }
            }
            return ok ? ParseUrl(url,dr,dcc,site) : string.Empty;
        }

        /// <summary>
        /// Replaces a {column} token with each column's value. Unlike ParseUrl, null columns are
        /// replaced too, with an empty string.
        /// </summary>
        private static string ParseCustomContent(string customcontent, DataRow dr, DataColumnCollection dcc)
        {
            if (customcontent == string.Empty)
            {
                return string.Empty;
            }           
           
            foreach (DataColumn dc in dcc)
            {
                if (dr.Table.Columns.Contains(dc.ColumnName.ToLower()))
                {
                    customcontent = customcontent.Replace("{" + dc.ColumnName.ToLower() + "}", dr[dc.ColumnName.ToLower()].ToString());
                }
            }

            return customcontent;
        }

       
        /// <summary>
        /// IndexContentMaxLength 0 means no limit. Otherwise the text is truncated, so a limit of
        /// 200 keeps the first 200 characters of a 500-character content. The settings are read on
        /// every call.
        /// </summary>
        private static string CutContent(string content)
        {
            SettingInfo settings = SettingFactory.Get();
            if (settings.IndexContentMaxLength == 0)
            {
                return content;
            }
            if (content.Length > settings.IndexContentMaxLength)
            {
                return content.Substring(0, settings.IndexContentMaxLength);
            }
            return content;
        }
        /// <summary>
        /// Returns up to ShowContentPicCount image URLs, one per line, that contain ".jpg" after
        /// the first character and no "file:". Skipped URLs do not count toward the limit.
        /// </summary>
        private static string GetContentPicUrls(string content, SettingInfo settings)
        {
            //如果不显示图片，返回空字符
            if (!settings.IsShowContentPics)
            {
                return string.Empty;
            }
            if (string.IsNullOrEmpty(content))
            {
                return string.Empty;
            }
            int count = 0;
            string[] urls = GetHtmlImageUrlList(content);
            StringBuilder sb = new StringBuilder();
            foreach (string url in urls)
            {
                if (url.ToLower().IndexOf(".jpg") > 0 && url.ToLower().IndexOf("file:") < 0)
                {
                    sb.AppendLine(url);
                    count++;
                }
                if (count >= settings.ShowContentPicCount)
                {
                    break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Finds img tags case-insensitively and captures each src value up to the first
        /// whitespace, quote or angle bracket. Returns an empty array when there are no img tags.
        /// </summary>
        public static string[] GetHtmlImageUrlList(string sHtmlText)
        {
            // 定义正则表达式用来匹配 img 标签 
            System.Text.RegularExpressions.Regex regImg = new System.Text.RegularExpressions.Regex(@"<img\b[^<>]*?\bsrc[\s\t\r\n]*=[\s\t\r\n]*[""']?[\s\t\r\n]*(?<imgUrl>[^\s\t\r\n""'<>]*)[^<>]*?/?[\s\t\r\n]*>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // 搜索匹配的字符串 
            System.Text.RegularExpressions.MatchCollection matches = regImg.Matches(sHtmlText);
            int i = 0;
            // The array is sized to the match count, so each match fills exactly one slot, in
            // document order.
            string[] sUrlList = new string[matches.Count];
            // 取得匹配项列表 
            foreach (System.Text.RegularExpressions.Match match in matches)
                sUrlList[i++] = match.Groups["imgUrl"].Value;
            return sUrlList;
        }
        #endregion

	}
 
}
