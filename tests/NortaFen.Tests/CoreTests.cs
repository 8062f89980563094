/*
 * Exercises the site's Core classes directly against a MariaDB/MySQL database made for each test
 * instance. The constructor creates a uniquely named database. It adds an articles table of twelve
 * rows and the tag table from the repository's SQL script, then empties the data and tag folders
 * beside the test assembly. SaveSite registers one source named news over that table and turns it
 * into a search schema. Each test then builds indexes with IndexBuilder.BatchBuild and reads them
 * back through Searcher, TagFactory, TagBuilder and the output factories. Dispose clears the
 * static schema entries and the folders again and drops the database, so the next test starts from
 * an empty registry and empty folders.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using MySql.Data.MySqlClient;
using NortaFen.SearchEngine.Schema;
using NortaFen.SearchEngine.Search;
using NortaFen.SiteSearch.Core;
using Xunit;

namespace NortaFen.Tests
{
    /// <summary>
    /// The site's Core classes as the pages call them, over a throwaway MariaDB database. Runtime
    /// data goes to data/ and tag/ beside the test assembly (the site's base directory here).
    /// </summary>
    public class CoreTests : IDisposable
    {
        /// <summary>
        /// Static and shared by every instance: the data/ and tag/ folders the Core classes write
        /// are resolved under this directory.
        /// </summary>
        private static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Eight hex characters of a GUID, e.g. nf_core_3f2a9c01. The name is pasted unquoted into
        /// CREATE and DROP DATABASE, which works because the "N" format yields only letters and
        /// digits.
        /// </summary>
        private readonly string db = "nf_core_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string conn;

        public CoreTests()
        {
            string server = Environment.GetEnvironmentVariable("NORTAFEN_TEST_MYSQL");
            // Fails the test at once, before any SQL runs, when the server connection string is
            // missing.
            Assert.False(string.IsNullOrEmpty(server), "NORTAFEN_TEST_MYSQL is not set (run scripts/test.sh)");
            // Runs on the server-level connection, because the database named in conn does not
            // exist yet.
            Exec(server, "CREATE DATABASE " + db + " DEFAULT CHARSET utf8mb4");
            conn = server + ";database=" + db;
            Exec(conn, "CREATE TABLE articles (id INT AUTO_INCREMENT PRIMARY KEY, title VARCHAR(200), body TEXT, pubdate DATETIME, author VARCHAR(50), cate VARCHAR(20))");
            // The whole script file is sent as one command text.
            Exec(conn, File.ReadAllText(Path.Combine(RepoSiteRoot(), "data", "sql", "se_tags.mysql.sql")));
            // Ids 3, 6, 9 and 12 get 北京 titles and the other eight get 搜索引擎 titles. That split
            // gives the 8 and 4 hit counts asserted below. Bodies carry HTML tags and an entity,
            // and cate alternates between a and b.
            for (int i = 1; i <= 12; i++)
            {
                string title = i % 3 == 0 ? "北京新闻第" + i + "期" : "中文搜索引擎技术第" + i + "篇";
                Exec(conn, "INSERT INTO articles (title, body, pubdate, author, cate) VALUES (@t, @b, @d, 'ed', @c)",
                    "@t", title, "@b", "<p>正文 <b>全文检索</b> &amp; 分词 " + i + "</p>", "@d", new DateTime(2024, 1, i), "@c", i % 2 == 0 ? "a" : "b");
            }
            ResetData();
            // Must follow ResetData, which deletes data/ together with any earlier copy of the
            // templates.
            CopyDirectory(Path.Combine(RepoSiteRoot(), "data", "tagtpl"), Path.Combine(BaseDir, "data", "tagtpl"));
        }

        public void Dispose()
        {
            ResetData();
            // Connects without the database name, since the database itself is being dropped.
            Exec(Environment.GetEnvironmentVariable("NORTAFEN_TEST_MYSQL"), "DROP DATABASE IF EXISTS " + db);
        }

        /// <summary>
        /// Climbs from the assembly directory until a folder holds NortaFen.sln. The trailing '/'
        /// is trimmed because GetDirectoryName of a path ending in a separator returns the same
        /// folder, and the first step would not move up. If no ancestor holds the file, the walk
        /// ends at the root with an exception rather than looping forever.
        /// </summary>
        internal static string RepoSiteRoot()
        {
            string d = BaseDir;
            while (!File.Exists(Path.Combine(d, "NortaFen.sln")))
            {
                d = Path.GetDirectoryName(d.TrimEnd('/'));
            }
            return Path.Combine(d, "002_NortaFenSiteSearch", "src");
        }

        /// <summary>
        /// Clears the in-memory schema registry first, then deletes both folders and recreates an
        /// empty data/sites.
        /// </summary>
        private static void ResetData()
        {
            Schemaer.ClearEntries();
            foreach (string d in new[] { Path.Combine(BaseDir, "data"), Path.Combine(BaseDir, "tag") })
            {
                if (Directory.Exists(d)) Directory.Delete(d, true);
            }
            Directory.CreateDirectory(Path.Combine(BaseDir, "data", "sites"));
        }

        private static void CopyDirectory(string from, string to)
        {
            Directory.CreateDirectory(to);
            // Copies top-level files only, overwriting; subfolders of the source are not copied.
            foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
        }

        internal static void Exec(string connectionString, string sql, params object[] args)
        {
            using (MySqlConnection c = new MySqlConnection(connectionString))
            {
                c.Open();
                MySqlCommand cmd = new MySqlCommand(sql, c);
                for (int i = 0; i < args.Length; i += 2) cmd.Parameters.AddWithValue((string)args[i], args[i + 1]);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The tests pass 2 for the file-system build and 1 for the RAM build. The Url template
        /// expands so that row 1 becomes /news/2024/1.html. Save stores the source, and
        /// SiteToSchema registers it so Searcher("news") and Searcher("ALL") can find it.
        /// </summary>
        private SiteInfo SaveSite(int buildType)
        {
            SiteInfo site = new SiteInfo
            {
                UniqueSiteName = "news",
                SiteName = "新闻",
                DBType = "mysql",
                DBConnectionString = conn,
                DBTable = "articles",
                InfoId = "id",
                Title = "title",
                Content = "body",
                PublishDate = "pubdate",
                Author = "author",
                Cate1 = "cate",
                Url = "/news/{year}/{infoid}.html",
                IndexBuildType = buildType
            };
            site.IndexNoList.Add(0);
            SiteFactory.Save(site);
            SiteFactory.SiteToSchema();
            return site;
        }

        private static List<DataRow> Rows(SearchResult r)
        {
            // DataSource is cast to a DataTable, so a result of another type throws here.
            return ((DataTable)r.DataSource).Rows.Cast<DataRow>().ToList();
        }

        [Fact]
        public void FileSystemBuildIndexesBatchesAndSourceAndAllSearchThem()
        {
            SaveSite(2);
            // The first batch is capped at 5 rows and moves LastIndexDocId to 5. The next batch
            // takes the remaining 7, and a third finds nothing.
            Assert.Equal(5, IndexBuilder.BatchBuild(SiteFactory.Get("news"), 5, 0));
            Assert.Equal(5, SiteFactory.Get("news").LastIndexDocId);
            Assert.Equal(7, IndexBuilder.BatchBuild(SiteFactory.Get("news"), 100, 0));
            Assert.Equal(0, IndexBuilder.BatchBuild(SiteFactory.Get("news"), 100, 0));
            // A failed query, like an update that found nothing new, leaves the index free for the next one.
            SiteInfo broken = SiteFactory.Get("news");
            broken.DBTable = "missing";
            Assert.ThrowsAny<MySqlException>(() => IndexBuilder.BatchBuild(broken, 100, 0));
            Exec(conn, "INSERT INTO articles (title, body, pubdate, author, cate) VALUES ('北京新闻第13期', '正文', '2024-01-13', 'ed', 'a')");
            Assert.Equal(1, IndexBuilder.BatchBuild(SiteFactory.Get("news"), 100, 0));

            List<DataRow> rows = Rows(new Searcher("news").Search(new SearchParameter { QueryString = "搜索引擎", PageSize = 20 }));
            // Eight titles contain 搜索引擎 (ids not divisible by 3 among 1–12). PageSize 20 keeps
            // them all on one page.
            Assert.Equal(8, rows.Count);
            DataRow first = rows.Single(r => r["InfoId"].ToString() == "1");
            Assert.Equal("/news/2024/1.html", first["Url"]);
            Assert.Contains("搜索引擎", first["Title"].ToString());
            // The indexed content is stored without the body's HTML tags.
            Assert.DoesNotContain("<p>", first["Content"].ToString());

            // Across all sources, 北京 matches ids 3, 6, 9, 12 and the new row 13.
            Assert.Equal(5, new Searcher("ALL").Search("北京").Count);
        }

        [Fact]
        public void RamBuildAdvancesEveryTenRowsAndReloadedSchemaStillHighlights()
        {
            SiteInfo site = SaveSite(1);
            // An empty row left out is not counted: the tenth indexed row is row 11.
            site.IsNotIndexEmptyContent = true;
            SiteFactory.Save(site);
            Exec(conn, "UPDATE articles SET body = '' WHERE id = 10");
            // Rows 1–9 and 11 make ten indexed rows once row 10 is skipped, so the batch stops at
            // id 11 and reports 11.
            Assert.Equal(11, IndexBuilder.BatchBuild(SiteFactory.Get("news"), 100, 0));
            Assert.Equal(11, SiteFactory.Get("news").LastIndexDocId);
            // Fewer than ten newer rows are left, so the next RAM batch waits.
            Assert.Equal(0, IndexBuilder.BatchBuild(SiteFactory.Get("news"), 100, 0));

            // Drops every registered entry and rebuilds them from the saved configs, so the
            // highlight tags must come from the stored schema.
            Schemaer.ClearEntries();
            SiteFactory.ReLoadSchema();
            SearchResult result = new Searcher("ALL").Search("北京");
            Assert.Equal(4, result.Count);
            // The first result's title must have the entry's highlight pre-tag placed directly
            // before the query word.
            Assert.Contains(Schemaer.GetEntry("ALL").HighlightPreTag + "北京", Rows(result)[0]["Title"].ToString());
        }

        [Fact]
        public void TagDatabaseAndTagPages()
        {
            SettingInfo settings = SettingFactory.Get();
            settings.TagDbType = "mysql";
            settings.TagDbConnectionString = conn;
            // Sets the page size that BuildListHtml uses further down.
            settings.TagListCount = 2;
            SettingFactory.Save(settings);
            Assert.Equal(conn, SettingFactory.Get().TagDbConnectionString);

            SaveSite(2);
            IndexBuilder.BatchBuild(SiteFactory.Get("news"), 100, 0);

            TagFactory.Add(new TagInfo { word = "搜索引擎", wordpy = "S" });
            TagFactory.Add(new TagInfo { word = "北京", wordpy = "B" });
            TagFactory.Add(new TagInfo { word = "分词", wordpy = "F" });
            Assert.True(TagFactory.Exist("北京"));
            Assert.False(TagFactory.Exist("上海"));

            TagInfo first = TagFactory.GetNext(0, false);
            Assert.Equal("搜索引擎", first.word);
            Assert.Equal("北京", TagFactory.Get(first.wordid + 1).word);
            TagFactory.UpdateBuildtime(first.wordid, Utils.DateToTimestamp(DateTime.Now));
            // After a build time is recorded, GetNext(0, true) returns that tag and GetNext(0,
            // false) moves on to the next one, 北京.
            Assert.Equal(first.wordid, TagFactory.GetNext(0, true).wordid);
            Assert.Equal("北京", TagFactory.GetNext(0, false).word);

            int total = 0;
            // Page 2 of size 2 out of 3 matching tags: total comes back through ref as 3, and the
            // page holds one tag.
            List<TagInfo> page = TagFactory.GetList(2, 2, "wordpy<>'X'", "", ref total);
            Assert.Equal(3, total);
            Assert.Single(page);
            Assert.Equal(2, TagFactory.GetRandomList(2).Count);

            TagBuilder.BuildWordHtml(first);
            string wordPage = File.ReadAllText(Path.Combine(BaseDir, "tag", first.tagpath));
            // The word page lists the article hits for 搜索引擎, including the bodies' 分词 text.
            Assert.Contains("中文搜索引擎技术第1篇", wordPage);
            Assert.Contains("分词", wordPage);
            TagBuilder.BuildListHtml("S", new List<TagInfo> { first });
            Assert.Contains("搜索引擎", File.ReadAllText(Path.Combine(BaseDir, "tag", "S", "index.html")));
            // Two words a page (TagListCount): the third word is on page 2 only.
            TagBuilder.BuildListHtml("B", new List<TagInfo> { first, first, TagFactory.Get(first.wordid + 1) });
            // first fills page 1 twice, so 北京 is pushed onto 2.html.
            Assert.DoesNotContain("北京", File.ReadAllText(Path.Combine(BaseDir, "tag", "B", "index.html")));
            Assert.Contains("北京", File.ReadAllText(Path.Combine(BaseDir, "tag", "B", "2.html")));
            TagBuilder.BuildIndexHtml(TagFactory.GetLatestListForNew(10));
            string index = File.ReadAllText(Path.Combine(BaseDir, "tag", "index.html"));
            Assert.Contains("北京", index);
            Assert.Contains(first.tagpath, index);

            TagFactory.Delete(first.wordid);
            Assert.Null(TagFactory.Get(first.wordid));

            // The tag source builds in memory mode: two tags wait, ten are indexed. A related tag
            // keeps its word where the highlight splits it.
            SiteFactory.SaveSpecSite();
            // After the deletion two tags remain, fewer than the ten a memory-mode batch needs, so
            // nothing is built. Eight more make ten, and all ten are indexed.
            Assert.Equal(0, IndexBuilder.BatchBuild(SiteFactory.GetTagSpecSite(), 100, 0));
            foreach (string word in new[] { "北京旅游", "北京美食", "上海", "旅游", "美食", "中文", "搜索", "技术" })
            {
                TagFactory.Add(new TagInfo { word = word, wordpy = "X" });
            }
            Assert.Equal(10, IndexBuilder.BatchBuild(SiteFactory.GetTagSpecSite(), 100, 0));
            Assert.Contains("北京旅游", TagFactory.GetSearchTagList("北京", 5).Select(t => t.word));
        }

        [Fact]
        public void XmlJsonAndJsOutputsReturnTheHits()
        {
            SaveSite(2);
            // Before the index is built the search fails, and so does the output.
            Assert.ThrowsAny<Exception>(() => OutputFactory.BuildOutputXml("北京", 1, 10, false, false, "", "", 0, 0));
            IndexBuilder.BatchBuild(SiteFactory.Get("news"), 100, 0);

            string xml = OutputFactory.BuildOutputXml("北京", 1, 10, false, false, "", "", 0, 0);
            // Four 北京 hits. The exact title string shows this output carries no highlight markup
            // in the title.
            Assert.Contains("<totalrecord>4</totalrecord>", xml);
            Assert.Contains("<title><![CDATA[北京新闻第3期]]></title>", xml);
            Assert.Contains("新闻第6期", OutputFactory.BuildOutputJson("北京", 1, 10, true, false, "news", "", 0, 0));

            JsOutputFactory.Save(new JsOutputInfo { UniqueJsName = "related", Site = "news", EncodingName = "utf-8", JsTemplateStr = "<li>{title}|{url}</li>" });
            string html = JsOutputFactory.BuildOutputHtml(JsOutputFactory.Get("related"), "北京", 5, 0, 0, 0);
            // The first hit is the page itself and is left out.
            Assert.Equal(3, html.Split(new[] { "<li>" }, StringSplitOptions.RemoveEmptyEntries).Length);
            Assert.Contains("/news/2024/", html);

            // Outputs without highlighting leave the shared entries' tags alone while they run.
            bool blanked = false, done = false;
            // The thread spins until done is set, recording whether either shared entry's
            // HighlightPreTag is ever seen empty. Join makes the final read of blanked safe to
            // assert.
            System.Threading.Thread poll = new System.Threading.Thread(() => { while (!System.Threading.Volatile.Read(ref done)) blanked |= Schemaer.GetEntry("ALL").HighlightPreTag == "" || Schemaer.GetEntry("news").HighlightPreTag == ""; });
            poll.Start();
            for (int i = 0; i < 20; i++)
            {
                OutputFactory.BuildOutputXml("北京", 1, 10, false, false, "", "", 0, 0);
                JsOutputFactory.BuildOutputHtml(JsOutputFactory.Get("related"), "北京", 5, 0, 0, 0);
                // Repeated 20 times to widen the window in which a blanked tag could be observed.
                new NortaFen.SiteSearch.tools.sgjsonp().GetSearchJsArray("北京");
            }
            done = true;
            poll.Join();
            Assert.False(blanked);
        }

        [Fact]
        public void LicenceIsFreeWithoutAValidKey()
        {
            // An empty key, an arbitrary hex key and the parameterless check must all resolve to
            // the free version.
            Assert.Equal(LicenceVersion.Free, LicenceHelper.Check(""));
            Assert.Equal(LicenceVersion.Free, LicenceHelper.Check("0123456789ABCDEF0123456789ABCDEF"));
            Assert.Equal(LicenceVersion.Free, LicenceHelper.Check());
        }
    }
}
