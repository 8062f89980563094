/*
 * Drives the site's admin pages over HTTP against a throwaway MySQL database, checking login,
 * search-type setup, index building, settings and tag pages. Each test builds an AdminSite, logs
 * in, then alternates GETs with form posts. Form rebuilds from a page's HTML the fields a browser
 * would send. Submit posts a form with a named button, and Click posts it with __EVENTTARGET and
 * __EVENTARGUMENT. Row, Rows and PostBackTarget find grid rows and their postback links. Login has
 * to come first: the host carries the session into later requests, as the redirect after logout
 * shows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using MySql.Data.MySqlClient;
using Xunit;

namespace NortaFen.Tests
{
    /// <summary>
    /// The admin pages driven over HTTP as a browser does: GET a page, then post its form back with
    /// the fields a browser sends (disabled inputs left out) and the clicked button or
    /// __EVENTTARGET. Each test has its own copy of the site and its own throwaway database.
    /// </summary>
    public class AdminPagesTests
    {
        /// <summary>
        /// A site copy on a port in 19000-19999 and a database holding the content table
        /// "articles" (five rows whose titles hold 新闻) and the tag table se_tags (empty).
        /// </summary>
        private sealed class AdminSite : IDisposable
        {
            /// <summary>
            /// Initialised before the constructor body runs, so Dispose always has a database to
            /// drop, even when setup fails partway.
            /// </summary>
            public readonly TestDatabase Db = new TestDatabase();
            /// <summary>
            /// Stays null if setup throws before the host is created; Dispose checks for that.
            /// </summary>
            public readonly SiteHost Host;

            public AdminSite()
            {
                try
                {
                    // The column names match what TypeForm fills in. AUTO_INCREMENT numbers the
                    // five seeded rows 1 to 5, so later asserts can expect /news/3.html, and a row
                    // added later gets id 6.
                    Db.Execute("CREATE TABLE articles (id INT AUTO_INCREMENT PRIMARY KEY, title VARCHAR(200) NOT NULL, content TEXT NOT NULL, pubdate DATETIME NOT NULL)");
                    for (int i = 1; i <= 5; i++)
                    {
                        // The extra arguments bind to @p0, @p1 and @p2 in order.
                        Db.Execute("INSERT INTO articles (title, content, pubdate) VALUES (@p0, @p1, @p2)", "北京新闻第" + i + "篇", "今天的北京新闻内容" + i, new DateTime(2024, 1, i));
                    }
                    // The host is created before the tag script runs because the script's path is
                    // read from Host.Root.
                    Host = new SiteHost(19000);
                    // Creates se_tags from the site's own SQL script, so the table has the layout
                    // the tag pages query.
                    Db.Execute(File.ReadAllText(Path.Combine(Host.Root, "data", "sql", "se_tags.mysql.sql")));
                }
                catch
                {
                    // Releases whatever was already created so a failed setup leaves nothing
                    // running. The bare throw keeps the original exception.
                    Dispose();
                    throw;
                }
            }

            /// <summary>
            /// Returns a new builder on each read, so TypeForm can take the server, database, user,
            /// password and port without touching shared state.
            /// </summary>
            public MySqlConnectionStringBuilder Server
            {
                get { return new MySqlConnectionStringBuilder(Db.ConnectionString); }
            }

            public void Dispose()
            {
                try
                {
                    if (Host != null)
                    {
                        Host.Dispose();
                    }
                }
                finally
                {
                    // Sits in finally so the database is dropped even when disposing the host
                    // throws.
                    Db.Dispose();
                }
            }
        }

        [Fact]
        public void LoginGuardsTheAdminPagesAndLogoutEndsIt()
        {
            using (AdminSite site = new AdminSite())
            {
                foreach (string page in new[] { "admincp.aspx", "sitelist.aspx", "settings.aspx", "tag.aspx" })
                {
                    // With no login yet, every admin page must redirect to the login page.
                    SiteResponse guarded = site.Host.Get("/admin/" + page);
                    Assert.Equal(302, guarded.Status);
                    Assert.Contains("adminlogin.aspx", guarded.Location);
                }

                // A wrong password and an unknown user each render an error on the page rather
                // than redirecting.
                Assert.Contains("密码不正确！", Login(site, "admin", "wrong").Body);
                Assert.Contains("此用户不存在！", Login(site, "nobody", "admin").Body);

                // A good login redirects to admincp. Later requests in this test are served as
                // that logged-in user.
                SiteResponse login = Login(site, "admin", "admin");
                Assert.Equal(302, login.Status);
                Assert.Contains("admincp.aspx", login.Location);
                string home = site.Host.Get("/admin/admincp.aspx").Body;
                foreach (string link in new[] { "top.aspx", "sitelist.aspx", "siteedit.aspx?action=add", "settings.aspx", "updateindex.aspx", "tagsettings.aspx", "tag.aspx", "tagindex.aspx", "tagimport.aspx", "xmloutput.aspx", "adminlogin.aspx?action=logout" })
                {
                    // The quotes around the link make it match only an exact href value, not part
                    // of a longer one.
                    Assert.Contains("\"" + link + "\"", home);
                }
                Assert.Equal(200, site.Host.Get("/admin/top.aspx").Status);
                string api = site.Host.Get("/admin/xmloutput.aspx").Body;
                foreach (string param in new[] { "q", "e", "pi", "ps", "s", "hl", "fz", "json", "df", "rw" })
                {
                    // The API page must list each query parameter in its own table cell.
                    Assert.Contains("<td>" + param + "</td>", api);
                }

                site.Host.Get("/admin/adminlogin.aspx?action=logout");
                // After logout the guarded home page redirects again.
                Assert.Equal(302, site.Host.Get("/admin/admincp.aspx").Status);
            }
        }

        [Fact]
        public void SiteEditTestsTheDatabaseAndSavesOneTypeThatSitecateAndSitelistManage()
        {
            using (AdminSite site = new AdminSite())
            {
                Login(site, "admin", "admin");
                string add = site.Host.Get("/admin/siteedit.aspx?action=add").Body;
                Dictionary<string, string> form = TypeForm(site, add, "news");
                // A wrong password makes the link test report a failure. The next line rebuilds
                // the form so that password is not reused.
                form["txtDBPwd"] = "wrong";
                Assert.Contains("无法链接MySQL数据库", Submit(site, "/admin/siteedit.aspx?action=add", form, "btnLinkDB").Body);
                form = TypeForm(site, add, "news");
                string linked = Submit(site, "/admin/siteedit.aspx?action=add", form, "btnLinkDB").Body;
                Assert.Contains("MySql数据库链接成功", linked);
                // An empty record count saves the default on add and keeps it on edit.
                form = Form(linked);
                form["txtPerIndexRecordCount"] = string.Empty;
                Assert.Contains("成功保存搜索类型!", Submit(site, "/admin/siteedit.aspx?action=add", form, "btnSave").Body);
                // One saved type is enough to make the add page refuse another.
                Assert.Contains("免费版，最多只能创建1个类型!", site.Host.Get("/admin/siteedit.aspx?action=add").Body);
                form = Form(site.Host.Get("/admin/siteedit.aspx?action=edit&usn=news").Body);
                form["txtPerIndexRecordCount"] = string.Empty;
                Assert.Contains("成功保存搜索类型!", Submit(site, "/admin/siteedit.aspx?action=edit&usn=news", form, "btnSave").Body);
                // The empty count posted on edit ends up as 200000 in the type's config file under
                // DataPath/sites.
                Assert.Contains("<PerIndexRecordCount>200000</PerIndexRecordCount>", File.ReadAllText(Path.Combine(site.Host.DataPath, "sites", "news.config")));

                string cate = site.Host.Get("/admin/sitecate.aspx?usn=news").Body;
                form = Form(cate);
                form["txtCate1"] = "title";
                form["txtCateList1"] = "北京|北京";
                Assert.Contains("分类保存成功!", Submit(site, "/admin/sitecate.aspx?usn=news", form, "btnSave").Body);
                // The category list must come back exactly as it was saved.
                Assert.Equal("北京|北京", Form(site.Host.Get("/admin/sitecate.aspx?usn=news").Body)["txtCateList1"]);

                // Builds the index first so the list row shows the five indexed articles.
                site.Host.Get("/admin/updateindex.aspx?flag=1&usn=news");
                string list = site.Host.Get("/admin/sitelist.aspx").Body;
                string row = Row(list, "news");
                // \s* allows the whitespace the page puts around the count.
                Assert.Matches("<td>\\s*5\\s*</td>", row);
                // The ampersand appears as &amp; because it sits inside HTML.
                Assert.Contains("siteedit.aspx?action=edit&amp;usn=news", row);
                Assert.Contains("sitecate.aspx?usn=news", row);
                Assert.Contains("updateindex.aspx?flag=1&amp;usn=news", row);

                // Deletes through the row's own postback link. Both the row and the config file
                // must go.
                list = Click(site, "/admin/sitelist.aspx", list, PostBackTarget(row, "lnkDelete")).Body;
                Assert.DoesNotContain("usn=news", list);
                Assert.False(File.Exists(Path.Combine(site.Host.DataPath, "sites", "news.config")));
            }
        }

        [Fact]
        public void UpdateIndexBuildsForTheSearchAndExternalUpdatesNeedTheSafecode()
        {
            using (AdminSite site = new AdminSite())
            {
                Login(site, "admin", "admin");
                AddType(site, "news");
                string start = site.Host.Get("/admin/updateindex.aspx").Body;
                // With no type chosen, the start page offers a link with an empty usn and
                // safecode.
                Assert.Contains("updateindex.aspx?flag=1&usn=&safecode=", start);

                SiteResponse build = site.Host.Get("/admin/updateindex.aspx?flag=1&usn=news");
                Assert.Equal(302, build.Status);
                // The build hands off to the flag=2 page, which reports completion.
                Assert.Contains("updateindex.aspx?flag=2", build.Location);
                Assert.Contains("索引更新完成", site.Host.Get("/admin/updateindex.aspx?flag=2&safecode=").Body);
                // Article 3 showing up proves the {infoid} URL template was filled in from the id
                // column.
                Assert.Contains("/news/3.html", site.Host.Get("/search.aspx?q=" + HttpUtility.UrlEncode("新闻")).Body);
                // A second build for the same type still starts normally.
                Assert.Equal(302, site.Host.Get("/admin/updateindex.aspx?flag=1&usn=news").Status);

                Dictionary<string, string> form = Form(site.Host.Get("/admin/settings.aspx").Body);
                // "on" is what a browser sends for a checked box without a value.
                form["chkIsAllowExtUpdateIndex"] = "on";
                form["txtExtUpdateIndexSafecode"] = "s3cret";
                Assert.Contains("保存设置信息成功！", Submit(site, "/admin/settings.aspx", form, "btnSave").Body);
                // Logs out so the external calls below can succeed only through the safecode.
                site.Host.Get("/admin/adminlogin.aspx?action=logout");
                site.Db.Execute("INSERT INTO articles (title, content, pubdate) VALUES ('上海新闻', '外部更新', '2024-02-01')");

                // A wrong safecode gets a 200 page with a message, not a redirect.
                SiteResponse refused = site.Host.Get("/admin/updateindex.aspx?flag=1&safecode=wrong");
                Assert.Equal(200, refused.Status);
                Assert.Contains("请提供正确的安全码", refused.Body);
                SiteResponse external = site.Host.Get("/admin/updateindex.aspx?flag=1&safecode=s3cret");
                Assert.Equal(302, external.Status);
                // The redirect keeps the safecode, so the next step of the update is allowed too.
                Assert.Contains("safecode=s3cret", external.Location);
                // Finding article 6 shows the external update indexed the row added after the
                // first build.
                Assert.Contains("/news/6.html", site.Host.Get("/search.aspx?q=" + HttpUtility.UrlEncode("上海")).Body);
            }
        }

        [Fact]
        public void SettingsSavesThePageSizeTheSearchUsesAndRefusesAnEmptyNumber()
        {
            using (AdminSite site = new AdminSite())
            {
                Login(site, "admin", "admin");
                AddType(site, "news");
                site.Host.Get("/admin/updateindex.aspx?flag=1&usn=news");
                // All five articles fit on one page at the default size of 10.
                Assert.Equal(5, ResultUrls(site, "新闻"));

                Dictionary<string, string> form = Form(site.Host.Get("/admin/settings.aspx").Body);
                Assert.Equal("10", form["txtSearchResultPageSize"]);
                // The order list offers two values: an empty one and "date".
                Assert.Equal(new[] { "", "date" }, Options(site.Host.Get("/admin/settings.aspx").Body, "ddlSearchResultOrder"));
                form["txtSearchResultPageSize"] = "2";
                Assert.Contains("保存设置信息成功！", Submit(site, "/admin/settings.aspx", form, "btnSave").Body);
                Assert.Equal("2", Form(site.Host.Get("/admin/settings.aspx").Body)["txtSearchResultPageSize"]);
                // With a page size of 2, the first results page shows only two distinct links.
                Assert.Equal(2, ResultUrls(site, "新闻"));

                form = Form(site.Host.Get("/admin/settings.aspx").Body);
                form["txtSearchResultPageSize"] = "";
                // An empty page size is not saved, and the stored value stays 2.
                Assert.DoesNotContain("保存设置信息成功！", Submit(site, "/admin/settings.aspx", form, "btnSave").Body);
                Assert.Equal("2", Form(site.Host.Get("/admin/settings.aspx").Body)["txtSearchResultPageSize"]);
            }
        }

        [Fact]
        public void TagPagesListSearchPageBuildAndDeleteTags()
        {
            using (AdminSite site = new AdminSite())
            {
                Login(site, "admin", "admin");
                AddType(site, "news");
                site.Host.Get("/admin/updateindex.aspx?flag=1&usn=news");
                for (int i = 1; i <= 25; i++)
                {
                    // Adds 25 tags numbered 1 to 25 into the empty se_tags table, all with the
                    // same wordpy.
                    site.Db.Execute("INSERT INTO se_tags (word, wordpy, lastbuildtime) VALUES (@p0, 'B', 0)", "北京" + i);
                }

                // The tag list refuses to work until the tag settings are saved.
                Assert.Contains("需先配置好聚合页设置！", site.Host.Get("/admin/tag.aspx").Body);
                Dictionary<string, string> form = Form(site.Host.Get("/admin/tagsettings.aspx").Body);
                Assert.Equal("mysql", form["ddlTagDbType"]);
                // Points the tag pages at this test's own database.
                form["txtTagDbConnectionString"] = site.Db.ConnectionString;
                Assert.Contains("保存聚合页设置信息成功！", Submit(site, "/admin/tagsettings.aspx", form, "btnSave").Body);
                Assert.Equal(site.Db.ConnectionString, Form(site.Host.Get("/admin/tagsettings.aspx").Body)["txtTagDbConnectionString"]);

                string list = site.Host.Get("/admin/tag.aspx").Body;
                // Page 1 holds 20 rows, the total of 25 shows in bold, and page 2 holds the
                // remaining 5.
                Assert.Equal(20, Rows(list));
                Assert.Contains("<b>25</b>", list);
                // Posting "pager" with argument "2" acts like clicking the page-2 link.
                string page2 = Click(site, "/admin/tag.aspx", list, "pager", "2").Body;
                Assert.Equal(5, Rows(page2));
                // A keyword searched from page 2 lists its matches from page 1.
                form = Form(page2);
                form["txtKeyword"] = "北京2";
                // Matches tag 2 and tags 20 to 25: 1 + 6 = 7 rows, all shown on page 1.
                Assert.Equal(7, Rows(Submit(site, "/admin/tag.aspx", form, "btnSearch").Body));

                string built = Click(site, "/admin/tag.aspx", list, PostBackTarget(Row(list, "北京25"), "lnkBuild")).Body;
                Assert.Contains("生成成功", built);
                string page = Path.Combine(site.Host.Root, "tag", "b5", "25.html");
                Assert.Contains("北京25", File.ReadAllText(page));
                // Builds tag/index.html under the site root.
                Assert.Contains("生成成功", Click(site, "/admin/tag.aspx", list, "lnkBuildIndexHtml").Body);
                Assert.True(File.Exists(Path.Combine(site.Host.Root, "tag", "index.html")));

                // The row's link is single-quoted. The served page must show that tag's heading.
                string link = Regex.Match(Row(list, "北京25"), "href='([^']*)'").Groups[1].Value;
                Assert.Contains("<h1 class=\"tag\">北京25</h1>", site.Host.Get(link).Body);

                Click(site, "/admin/tag.aspx", list, PostBackTarget(Row(list, "北京24"), "lnkBuild"));
                string page24 = Path.Combine(site.Host.Root, "tag", "b4", "24.html");
                Assert.True(File.Exists(page24));
                // Deleting a tag removes its row and its built file, and the total drops to 24.
                list = Click(site, "/admin/tag.aspx", list, PostBackTarget(Row(list, "北京24"), "lnkDelete")).Body;
                Assert.DoesNotContain("北京24", list);
                Assert.False(File.Exists(page24));
                Assert.Contains("<b>24</b>", list);

                File.Delete(page);
                // Step 1 writes the deleted page again and links to step 2 for id 25.
                string step = site.Host.Get("/admin/tagbuilder.aspx?t=1").Body;
                Assert.Contains("tagbuilder.aspx?t=1&step=2&id=25", step);
                Assert.True(File.Exists(page));
                Assert.Contains("标签页生成完成", site.Host.Get("/admin/tagbuilder.aspx?t=1&step=2&id=25").Body);

                string letters = site.Host.Get("/admin/taglistbuilder.aspx?t=1").Body;
                // This builder is refused and offers no next step, while tag/A/index.html must
                // still exist.
                Assert.Contains("您当前版本不能使用本功能!", letters);
                Assert.DoesNotContain("taglistbuilder.aspx?t=1&step=1", letters);
                Assert.True(File.Exists(Path.Combine(site.Host.Root, "tag", "A", "index.html")));
                Assert.Contains("您当前版本不能使用本功能!", site.Host.Get("/admin/tagimport.aspx").Body);
            }
        }

        private static SiteResponse Login(AdminSite site, string name, string password)
        {
            // Reads the login page first so the post carries that page's hidden fields.
            Dictionary<string, string> form = Form(site.Host.Get("/admin/adminlogin.aspx").Body);
            form["txtUserName"] = name;
            form["txtPassword"] = password;
            return Submit(site, "/admin/adminlogin.aspx", form, "btnLogin");
        }

        /// <summary>
        /// The siteedit form of a page, filled in for the articles table of the site's database.
        /// </summary>
        private static Dictionary<string, string> TypeForm(AdminSite site, string html, string usn)
        {
            // Uses the test database's own settings, so the site connects to the database that
            // holds articles.
            MySqlConnectionStringBuilder server = site.Server;
            Dictionary<string, string> form = Form(html);
            form["txtUniqueSiteName"] = usn;
            form["txtSiteName"] = "新闻";
            form["txtDBHost"] = server.Server;
            form["txtDBName"] = server.Database;
            form["txtDBUser"] = server.UserID;
            form["txtDBPwd"] = server.Password;
            form["txtDBPort"] = server.Port.ToString();
            form["txtDBTable"] = "articles";
            form["txtInfoId"] = "id";
            form["txtTitle"] = "title";
            form["txtContent"] = "content";
            form["txtPublishDate"] = "pubdate";
            // {infoid} is replaced by the id column, which gives links like /news/3.html.
            form["txtUrl"] = "/news/{infoid}.html";
            return form;
        }

        private static void AddType(AdminSite site, string usn)
        {
            Dictionary<string, string> form = TypeForm(site, site.Host.Get("/admin/siteedit.aspx?action=add").Body, usn);
            // Asserts here so a failed save shows up at setup rather than in a later check.
            Assert.Contains("成功保存搜索类型!", Submit(site, "/admin/siteedit.aspx?action=add", form, "btnSave").Body);
        }

        /// <summary>How many different result links of the articles the search page shows.</summary>
        private static int ResultUrls(AdminSite site, string q)
        {
            string body = site.Host.Get("/search.aspx?q=" + HttpUtility.UrlEncode(q)).Body;
            // Distinct counts each article once, even if its link appears more than once on the
            // page.
            return Regex.Matches(body, "/news/\\d+\\.html").Cast<Match>().Select(m => m.Value).Distinct().Count();
        }

        /// <summary>Posts the form with the clicked submit button (name and value as a browser sends them).</summary>
        private static SiteResponse Submit(AdminSite site, string path, Dictionary<string, string> form, string button)
        {
            // Copies the form so the caller's dictionary is left without the button field.
            Dictionary<string, string> fields = new Dictionary<string, string>(form);
            fields[button] = "submit";
            return site.Host.Post(path, fields);
        }

        /// <summary>Posts the form of html back as __doPostBack(target, argument) does.</summary>
        private static SiteResponse Click(AdminSite site, string path, string html, string target, string argument = "")
        {
            // Reads the fields fresh from the page being clicked, then sets the two fields
            // __doPostBack would fill in.
            Dictionary<string, string> fields = Form(html);
            fields["__EVENTTARGET"] = target;
            fields["__EVENTARGUMENT"] = argument;
            return site.Host.Post(path, fields);
        }

        /// <summary>
        /// The fields a browser submits for the page's form, without submit buttons: named inputs,
        /// checked boxes and radios, textareas and the selected (or first) option of each select;
        /// disabled controls are left out.
        /// </summary>
        private static Dictionary<string, string> Form(string html)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            // Writing by name means a later field with the same name replaces an earlier one.
            foreach (Match input in Regex.Matches(html, "<input\\b[^>]*>", RegexOptions.IgnoreCase))
            {
                string name = Attribute(input.Value, "name");
                // An input with no type counts as text, as browsers treat it.
                string type = (Attribute(input.Value, "type") ?? "text").ToLowerInvariant();
                if (name == null || IsDisabled(input.Value) || type == "submit" || type == "button" || type == "image" || type == "reset")
                {
                    continue;
                }
                bool isChoice = type == "checkbox" || type == "radio";
                // Unchecked checkboxes and radios are not sent, as in a browser.
                if (isChoice && !Regex.IsMatch(input.Value, "\\schecked\\b", RegexOptions.IgnoreCase))
                {
                    continue;
                }
                // A checked box without a value sends "on"; a text input without a value sends an
                // empty string.
                form[name] = Attribute(input.Value, "value") ?? (isChoice ? "on" : string.Empty);
            }
            foreach (Match area in Regex.Matches(html, "(<textarea\\b[^>]*>)(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string name = Attribute(area.Groups[1].Value, "name");
                if (name != null && !IsDisabled(area.Groups[1].Value))
                {
                    // Drops one leading newline, which HTML ignores right after the opening
                    // textarea tag.
                    form[name] = Regex.Replace(HttpUtility.HtmlDecode(area.Groups[2].Value), "^\\r?\\n", string.Empty);
                }
            }
            foreach (Match select in Regex.Matches(html, "(<select\\b[^>]*>)(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string name = Attribute(select.Groups[1].Value, "name");
                List<Match> options = Regex.Matches(select.Groups[2].Value, "<option\\b[^>]*>", RegexOptions.IgnoreCase).Cast<Match>().ToList();
                if (name == null || IsDisabled(select.Groups[1].Value) || options.Count == 0)
                {
                    continue;
                }
                // With nothing selected the first option is used, as a browser does.
                Match chosen = options.FirstOrDefault(o => Regex.IsMatch(o.Value, "\\sselected\\b", RegexOptions.IgnoreCase)) ?? options[0];
                form[name] = Attribute(chosen.Value, "value") ?? string.Empty;
            }
            return form;
        }

        /// <summary>The option values of the select named name.</summary>
        private static string[] Options(string html, string name)
        {
            // Matches only a double-quoted name. The name goes into the pattern unescaped.
            Match select = Regex.Match(html, "<select\\b[^>]*\\bname=\"" + name + "\"[^>]*>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return Regex.Matches(select.Groups[1].Value, "<option\\b[^>]*>", RegexOptions.IgnoreCase).Cast<Match>().Select(o => Attribute(o.Value, "value")).ToArray();
        }

        private static string Attribute(string tag, string name)
        {
            // Only double-quoted values are matched. The leading \s stops a match inside a longer
            // attribute name, and null means the attribute is absent.
            Match m = Regex.Match(tag, "\\s" + name + "\\s*=\\s*\"([^\"]*)\"", RegexOptions.IgnoreCase);
            return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        private static bool IsDisabled(string tag)
        {
            // \s and \b keep "disabled" from matching inside another word.
            return Regex.IsMatch(tag, "\\sdisabled\\b", RegexOptions.IgnoreCase);
        }

        /// <summary>The first table row of html that holds text.</summary>
        private static string Row(string html, string text)
        {
            // The lazy match with Singleline ends each row at its first </tr>, even across line
            // breaks.
            foreach (Match row in Regex.Matches(html, "<tr\\b.*?</tr>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                if (row.Value.Contains(text))
                {
                    return row.Value;
                }
            }
            // Includes the whole page in the message so a failing test shows what was served.
            throw new InvalidOperationException("No row holds " + text + ":\n" + html);
        }

        /// <summary>Data rows of a grid: rows with a delete link.</summary>
        private static int Rows(string html)
        {
            // Decodes the HTML first so encoded quotes in onclick still match. Each data row has
            // one delete link.
            return Regex.Matches(HttpUtility.HtmlDecode(html), "__doPostBack\\('[^']*lnkDelete'").Count;
        }

        /// <summary>The __doPostBack target of the link whose id ends with id inside html.</summary>
        private static string PostBackTarget(string html, string id)
        {
            // The target is whatever precedes the id inside the __doPostBack call. The id goes
            // into the pattern unescaped.
            Match m = Regex.Match(HttpUtility.HtmlDecode(html), "__doPostBack\\('([^']*" + id + ")'");
            Assert.True(m.Success, "No postback link " + id + " in:\n" + html);
            return m.Groups[1].Value;
        }
    }
}
