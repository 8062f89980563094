/*
 * Drives the site's public pages over HTTP through a SiteHost fixture. PublicPagesFirstRunTests
 * uses a host with no source configured and expects the welcome text on the home and search pages.
 * PublicPagesTests shares one IndexedSite per class. The fixture fills two MySQL tables and a tag
 * table, then writes the settings and two source configs into the host. It turns those configs
 * into schemas inside the site and indexes them by requesting /admin/updateindex.aspx with its
 * safe code. Tests that change settings rewrite them through WriteSettings and restore the
 * defaults in finally, because every test in the class reads the same fixture files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using NortaFen.SiteSearch.Core;
using Xunit;

namespace NortaFen.Tests
{
    /// <summary>
    /// A freshly copied site with no source configured.
    /// </summary>
    public class PublicPagesFirstRunTests : IClassFixture<SiteHost>
    {
        private readonly SiteHost site;

        public PublicPagesFirstRunTests(SiteHost site)
        {
            this.site = site;
        }

        [Fact]
        public void PagesAnswerWithFirstRunMessage()
        {
            // Both the home page and a search request must show the first-run message instead of
            // results.
            foreach (string path in new[] { "/", "/search.aspx?q=lantern" })
            {
                SiteResponse res = site.Get(path);

                Assert.Equal(200, res.Status);
                Assert.Contains("欢迎使用快查站内搜索引擎", res.Body);
                Assert.Contains("首次使用本系统", res.Body);
            }
        }
    }

    /// <summary>
    /// The site with two MySQL sources (news, blog) indexed through /admin/updateindex.aspx and a
    /// tag database.
    /// </summary>
    public class PublicPagesTests : IClassFixture<PublicPagesTests.IndexedSite>
    {
        /// <summary>
        /// Built once for the test class and disposed after its last test; it owns both the
        /// database and the running site.
        /// </summary>
        public class IndexedSite : IDisposable
        {
            public readonly TestDatabase Db;
            public readonly SiteHost Site;
            /// <summary>
            /// Random per fixture; stored as ExtUpdateIndexSafecode in the settings and sent to
            /// updateindex.aspx, so the two must match.
            /// </summary>
            private readonly string safeCode = "safe" + Guid.NewGuid().ToString("N").Substring(0, 8);

            public IndexedSite()
            {
                Db = new TestDatabase();
                // On any failure the half-built fixture is disposed and the exception rethrown,
                // because a constructor that throws leaves no instance for the test framework to
                // dispose.
                try
                {
                    Db.Execute("CREATE TABLE se_news (id int PRIMARY KEY, title varchar(200), body text, pubtime datetime, writer varchar(50), kind varchar(20)) DEFAULT CHARSET=utf8mb4");
                    Db.Execute("CREATE TABLE se_blog (id int PRIMARY KEY, title varchar(200), body text, pubtime datetime, writer varchar(50)) DEFAULT CHARSET=utf8mb4");
                    for (int i = 1; i <= 12; i++)
                    {
                        // items 01-06 are from the last days, 07-12 from 2015; odd items are "sport"
                        DateTime date = i <= 6 ? DateTime.Now.AddDays(-i) : new DateTime(2015, 3, i, 10, 0, 0);
                        // Items 1–6 fall within the last week, so d=30 finds exactly them. Items
                        // 7–12 are dated 2015-03-07 to 2015-03-12. Newest first, the order is 1…6
                        // then 12, 11, 10, 9, 8, 7, which the date-sort test pages through.
                        Db.Execute("INSERT INTO se_news VALUES (@p0, @p1, @p2, @p3, 'Reporter Wu', @p4)",
                            i, "lantern news item " + i.ToString("00"), "story " + i.ToString("00") + " about the spring festival", date, i % 2 == 1 ? "sport" : "city");
                    }
                    // Has lantern only in its body, so it is the single hit when the search is
                    // limited to content.
                    Db.Execute("INSERT INTO se_news VALUES (13, 'harbour report', 'the lantern boats returned to the harbour', '2015-04-01 10:00:00', 'Reporter Wu', 'city')");
                    // Supplies the one Chinese hit for the 灯笼 search.
                    Db.Execute("INSERT INTO se_news VALUES (14, '红灯笼展览', '城里的红灯笼展览开幕', '2015-05-01 10:00:00', 'Reporter Wu', 'city')");
                    Db.Execute("INSERT INTO se_blog VALUES (1, 'lantern blog entry', 'my notes', '2015-06-01 10:00:00', 'Blogger Li')");
                    Db.Execute("INSERT INTO se_blog VALUES (2, 'kite blog entry', 'kite notes', '2015-06-02 10:00:00', 'Blogger Li')");
                    // The title holds double quotes, which the JSONP suggestion test expects
                    // escaped.
                    Db.Execute("INSERT INTO se_blog VALUES (3, 'paper \"crane\" notes', 'folding', '2015-06-03 10:00:00', 'Blogger Li')");

                    Site = new SiteHost();
                    // The tag table script is read from the site's own data folder, so the site
                    // host must exist first.
                    Db.Execute(File.ReadAllText(Path.Combine(Site.DataPath, "sql", "se_tags.mysql.sql")));
                    // Tag ids 1 and 2 are fixed because the tag view test requests /1.html and
                    // expects a link to /2.html.
                    Db.Execute("INSERT INTO se_tags (wordid, word, wordpy, lastbuildtime) VALUES (1, 'lantern', 'lantern', 0), (2, 'kite', 'kite', 0)");

                    WriteSettings(null);
                    // CateList1 holds one label|value pair per line, so the news source offers 体育
                    // (sport) and 城市 (city) links. The blog source has no category field.
                    Site.SaveConfig("data/sites/news.config", NewSite("news", "新闻", 1, "se_news", "kind", "体育|sport\n城市|city"));
                    Site.SaveConfig("data/sites/blog.config", NewSite("blog", "博客", 2, "se_blog", string.Empty, string.Empty));
                    // Runs SiteToSchema inside the hosted site, so the site's own schema registry
                    // picks up the config files just written.
                    Site.CallInSite("NortaFen.SiteSearch.Core.SiteFactory, NortaFen.SiteSearch", "SiteToSchema");

                    // A successful update answers with a redirect; anything else aborts the
                    // fixture with the page body for diagnosis.
                    SiteResponse res = Site.Get("/admin/updateindex.aspx?flag=1&safecode=" + safeCode);
                    if (res.Status != 302)
                    {
                        throw new InvalidOperationException("updateindex answered " + res.Status + ":\n" + res.Body);
                    }
                }
                catch
                {
                    Dispose();
                    throw;
                }
            }

            /// <summary>
            /// Writes data/settings.config: the test settings, then change (may be null).
            /// </summary>
            public void WriteSettings(Action<SettingInfo> change)
            {
                SettingInfo settings = new SettingInfo();
                settings.HomeTitle = "Lantern test home";
                settings.HomeDescription = "Home of the lantern tests";
                settings.CopyRight = "Copyright lantern tests";
                settings.IsShowCateInSearchResult = true;
                settings.IsAllowExtUpdateIndex = true;
                settings.ExtUpdateIndexSafecode = safeCode;
                settings.TagDbType = "mysql";
                settings.TagDbConnectionString = Db.ConnectionString;
                if (change != null)
                {
                    change(settings);
                }
                Site.SaveConfig("data/settings.config", settings);
            }

            private SiteInfo NewSite(string usn, string name, int order, string table, string cate1, string cateList1)
            {
                SiteInfo info = new SiteInfo();
                info.UniqueSiteName = usn;
                info.SiteName = name;
                info.OrderNo = order;
                info.DBType = "mysql";
                info.DBConnectionString = Db.ConnectionString;
                info.DBTable = table;
                info.InfoId = "id";
                info.Title = "title";
                info.Content = "body";
                info.PublishDate = "pubtime";
                info.Author = "writer";
                info.Url = "http://example.test/" + usn + "/{infoid}.html";
                info.Cate1 = cate1;
                info.CateList1 = cateList1;
                info.IndexBuildType = 0;
                info.IndexNoList.Add(0);
                return info;
            }

            public void Dispose()
            {
                // Site is null when the constructor failed before creating it; the database is
                // always created first.
                if (Site != null)
                {
                    Site.Dispose();
                }
                Db.Dispose();
            }
        }

        private readonly IndexedSite fixture;
        private readonly SiteHost site;

        public PublicPagesTests(IndexedSite fixture)
        {
            this.fixture = fixture;
            site = fixture.Site;
        }

        /// <summary>Result titles of search.aspx/tagview.aspx, without the highlight markup.</summary>
        private static List<string> Titles(string html)
        {
            return Regex.Matches(html, "<a class=\"title\" href=\"[^\"]*\">(.*?)</a>")
                        .Cast<Match>()
                        .Select(m => Regex.Replace(m.Groups[1].Value, "<[^>]*>", string.Empty))
                        .ToList();
        }

        /// <summary>
        /// Reads N from the result header "找到相关结果 N 个"; a page without that header makes int.Parse
        /// throw.
        /// </summary>
        private static int ResultCount(string html)
        {
            return int.Parse(Regex.Match(html, "找到相关结果 (\\d+) 个").Groups[1].Value);
        }

        private static string[] Items(params int[] numbers)
        {
            // Numbers are zero-padded to two digits, matching the seeded titles, e.g. 7 gives
            // "lantern news item 07".
            return numbers.Select(i => "lantern news item " + i.ToString("00")).ToArray();
        }

        private List<string> SearchTitles(string query)
        {
            SiteResponse res = site.Get("/search.aspx?" + query);
            Assert.Equal(200, res.Status);
            return Titles(res.Body);
        }

        [Fact]
        public void HomeShowsSearchForm()
        {
            SiteResponse res = site.Get("/");

            Assert.Equal(200, res.Status);
            Assert.Contains("<title>Lantern test home</title>", res.Body);
            Assert.Contains("content=\"Home of the lantern tests\"", res.Body);
            Assert.Contains("<form action=\"search.aspx\" method=\"get\">", res.Body);
            Assert.Contains("name=\"q\"", res.Body);
            Assert.Contains("Copyright lantern tests", res.Body);
            Assert.Contains("Powered By", res.Body);
        }

        [Fact]
        public void SearchListsHighlightedTitlesWithPager()
        {
            SiteResponse page1 = site.Get("/search.aspx?q=lantern");

            Assert.Equal(200, page1.Status);
            Assert.Contains("<title>lantern-", page1.Body);
            // Thirteen hits are the twelve news items and the lantern blog entry. harbour report,
            // with lantern only in its body, is not among the listed titles.
            Assert.Equal(13, ResultCount(page1.Body));
            Assert.Contains("<font color=red>lantern</font>", page1.Body);
            Assert.Contains("<span class=\"site\">新闻</span>", page1.Body);
            Assert.Contains("Reporter Wu", page1.Body);
            Assert.Contains("href=\"http://example.test/news/", page1.Body);
            Assert.Contains("href=\"search.aspx?p=2&q=lantern", page1.Body);
            List<string> titles = Titles(page1.Body);
            // Ten titles on page 1 leave the remaining three for page 2.
            Assert.Equal(10, titles.Count);

            SiteResponse page2 = site.Get("/search.aspx?q=lantern&p=2");
            titles.AddRange(Titles(page2.Body));
            // Both sides are sorted because only the set of hits is checked, not their ranking.
            Assert.Equal(Items(1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12).Concat(new[] { "lantern blog entry" }).OrderBy(t => t), titles.OrderBy(t => t));

            Assert.Equal(new[] { "红灯笼展览" }, SearchTitles("q=" + Uri.EscapeDataString("灯笼")));
        }

        [Fact]
        public void SearchParametersChangeResults()
        {
            Assert.Equal(new[] { "lantern blog entry" }, SearchTitles("q=lantern&s=blog"));
            Assert.Equal(new[] { "harbour report" }, SearchTitles("q=lantern&f=content"));
            Assert.Equal(Items(1, 2, 3, 4, 5, 6).OrderBy(t => t), SearchTitles("q=lantern&d=30").OrderBy(t => t));
            // Date sort, newest first: the six recent items, then the 2015 items from the 12th
            // down, ten per page. Page 2 ends with 8 and 7.
            Assert.Equal(Items(1, 2, 3, 4, 5, 6, 12, 11, 10, 9), SearchTitles("q=lantern&s=news&sb=date"));
            Assert.Equal(Items(8, 7), SearchTitles("q=lantern&s=news&sb=date&p=2"));
            // Odd items were seeded with kind sport.
            Assert.Equal(Items(1, 3, 5, 7, 9, 11).OrderBy(t => t), SearchTitles("q=lantern&s=news&Cate1=sport").OrderBy(t => t));

            // source tabs, and the category links of the chosen source
            string html = site.Get("/search.aspx?q=lantern&s=news").Body;
            Assert.Contains("<a href=\"search.aspx?q=lantern&s=blog\" title=\"blog\">博客</a>", html);
            // The category link's query separators come out HTML-encoded as &amp;.
            Assert.Contains("s=news&amp;sb=&amp;Cate1=sport\" title=\"sport\">体育</a>", html);
        }

        [Fact]
        public void SoUrlGivesSearchResultsThroughModule()
        {
            try
            {
                fixture.WriteSettings(s => s.IsUrlrewrite = true);
                SiteResponse res = site.Get("/so/lantern/1.html");

                Assert.Equal(200, res.Status);
                Assert.Equal(SearchTitles("q=lantern&p=1"), Titles(res.Body));
                Assert.Contains("href=\"/so/lantern/2.html\"", res.Body);
                Assert.Equal(new[] { "lantern blog entry" }, Titles(site.Get("/so/lantern/blog/1.html").Body));
                // Page 2 keeps the site, the filters and the sort of page 1.
                Assert.Equal(SearchTitles("q=lantern&s=news&p=2"), Titles(Follow("/so/lantern/news/1.html", "href=\"([^\"]*)\">2</a>", string.Empty)));
                Assert.Equal(Items(8, 7), Titles(Follow("/search.aspx?q=lantern&s=news&sb=date", "href=\"([^\"]*)\">2</a>", string.Empty)));

                // The search form and the category links of a /so/ page lead to result pages.
                Assert.Equal(new[] { "kite blog entry" }, Titles(Follow("/so/lantern/2.html", "<form action=\"([^\"]*)\"", "?q=kite")));
                Assert.Equal(Items(1, 3, 5, 7, 9, 11).OrderBy(t => t), Titles(Follow("/so/lantern/news/1.html", "href=\"([^\"]*Cate1=sport)\"", string.Empty)).OrderBy(t => t));
            }
            finally
            {
                fixture.WriteSettings(null);
            }
        }

        /// <summary>
        /// The page that a link (or form action, plus suffix) of path's page leads to, resolved as
        /// a browser resolves it, base href included.
        /// </summary>
        private string Follow(string path, string linkPattern, string suffix)
        {
            string html = site.Get(path).Body;
            // Resolves the page's base href against the page URL. With no base tag the captured
            // group is empty and the page URL itself is used.
            Uri page = new Uri(new Uri(site.Url(path)), Regex.Match(html, "<base href=\"([^\"]*)\"").Groups[1].Value);
            // Links in the markup carry &amp;, so they are decoded before being resolved and
            // requested.
            Uri target = new Uri(page, HttpUtility.HtmlDecode(Regex.Match(html, linkPattern).Groups[1].Value) + suffix);
            SiteResponse res = site.Get(target.PathAndQuery);
            Assert.Equal(200, res.Status);
            return res.Body;
        }

        [Fact]
        public void EmptyQueryRedirectsHome()
        {
            foreach (string path in new[] { "/search.aspx?q=", "/search.aspx" })
            {
                SiteResponse res = site.Get(path);

                Assert.Equal(302, res.Status);
                // The Location header may be relative, so it is resolved against the site root
                // before comparing.
                Assert.Equal(site.Url("/"), new Uri(new Uri(site.Url("/")), res.Location).ToString());
            }
        }

        [Fact]
        public void TagViewShowsTagResults()
        {
            // The tag page is reached both by id and through the rewritten /{tagid}.html address.
            foreach (string path in new[] { "/tagview.aspx?tagid=1", "/1.html" })
            {
                SiteResponse res = site.Get(path);

                Assert.Equal(200, res.Status);
                Assert.Contains("<h1 class=\"tag\">lantern</h1>", res.Body);
                Assert.Contains("lantern blog entry", Titles(res.Body));
                Assert.Contains("lantern news item 01", Titles(res.Body));
                Assert.Contains("href=\"/2.html\">kite</a>", res.Body);
            }

            // An unknown tag id gives the not-found message.
            Assert.Contains("Tag不存在！", site.Get("/tagview.aspx?tagid=999").Body);
        }

        [Fact]
        public void SgJsonpSuggestsTitlesOnlyWhenOn()
        {
            try
            {
                fixture.WriteSettings(s => s.IsAutoCompleteSearchKw = true);
                string body = site.Get("/tools/sgJsonp.aspx?term=lantern&callback=cb").Body;
                Assert.StartsWith("cb([", body);
                Assert.EndsWith("])", body);
                // Cuts the leading "cb([" (4 characters) and the trailing "])", leaving
                // comma-separated quoted titles. This works because none of the seeded titles
                // contain commas.
                string[] titles = body.Substring(4, body.Length - 6).Split(',');
                Assert.Equal(10, titles.Length);
                // All ten suggestions start with the query word; the lantern blog entry qualifies
                // as well.
                Assert.All(titles, t => Assert.StartsWith("\"lantern ", t));
                // The only crane title is returned as a JSON string with its quotes escaped.
                Assert.Equal("cb([\"paper \\\"crane\\\" notes\"])", site.Get("/tools/sgJsonp.aspx?term=crane&callback=cb").Body);

                fixture.WriteSettings(s => s.IsAutoCompleteSearchKw = false);
                SiteResponse off = site.Get("/tools/sgJsonp.aspx?term=lantern&callback=cb");
                Assert.Equal(200, off.Status);
                // With suggestions off the page still answers 200, but with an empty body.
                Assert.Equal(string.Empty, off.Body);
            }
            finally
            {
                fixture.WriteSettings(null);
            }
        }

        [Fact]
        public void LicencedToolsAnswerAsFreeVersion()
        {
            Assert.Equal("您的授权版本不能使用搜索接口！", site.Get("/tools/xmloutput.aspx?q=lantern").Body);
            Assert.Equal("您的授权版本不能使用TAG接口！", site.Get("/tools/tagapi.aspx?q=lantern").Body);
            // Returns an empty body under the free version, unlike the two tools above that return
            // a message.
            Assert.Equal(string.Empty, site.Get("/tools/sg.aspx?q=lantern").Body);
        }

        [Fact]
        public void ThrowingPageIsLoggedWhenSaveErrorInfoIsOn()
        {
            string errors = Path.Combine(site.DataPath, "errors");
            // Counts existing error files first, since other runs may already have logged some.
            int before = Directory.Exists(errors) ? Directory.GetFiles(errors, "*.config").Length : 0;
            try
            {
                fixture.WriteSettings(s => s.IsSaveErrorInfo = true);
                // s=nosuch names no configured source, which makes the search page throw.
                SiteResponse res = site.Get("/search.aspx?q=lantern&s=nosuch");

                Assert.Contains("系统发生异常，异常信息已记录，请重新打开或联系管理员！", res.Body);
                // Exactly one new .config file must appear for the failed request.
                Assert.Equal(before + 1, Directory.GetFiles(errors, "*.config").Length);
            }
            finally
            {
                fixture.WriteSettings(null);
            }
        }
    }
}
