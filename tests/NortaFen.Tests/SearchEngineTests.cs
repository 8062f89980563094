/*
 * Runs the search library end to end the way a caller would. Each test registers a schema entry
 * under a random name in the static Schemaer and writes DataTable rows into index folders under
 * its own temp directory with Indexer. It then reads the hits back from Searcher as a DataTable in
 * SearchResult.DataSource. NewEntry has to run before Index and any search, because both look the
 * entry up by name. Schemaer state is static, so the constructor and Dispose reset it around every
 * test, and the assembly attribute runs the tests one at a time.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using NortaFen.SearchEngine.Index;
using NortaFen.SearchEngine.Schema;
using NortaFen.SearchEngine.Search;
using NortaFen.WordSegment;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NortaFen.Tests
{
    /// <summary>
    /// The search library as a caller uses it: Schemaer/SchemaEntry, Indexer, Searcher.
    /// </summary>
    public class SearchEngineTests : IDisposable
    {
        /// <summary>
        /// xunit builds a new instance for each test, so each test gets its own folder and entry
        /// name and nothing carries over from another test.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "nfse-" + Guid.NewGuid().ToString("N"));
        private readonly string name = "lib" + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Values follow the column order set in Table (InfoId, Title, Content, PublishDate, Cate):
        /// rows 1 and 3 are "tech", rows 2 and 4 are "news".
        /// </summary>
        private static readonly object[][] Rows =
        {
            new object[] { 1, "中文搜索引擎技术", "全文检索是搜索引擎的核心技术，本文介绍中文分词。", "2024-01-05 10:00:00", "tech" },
            new object[] { 2, "北京新闻", "今日北京天气晴朗，适合出行。", "2024-02-10 09:00:00", "news" },
            new object[] { 3, "Lucene search engine", "An open source full text search library for .NET and Java.", "2024-03-15 08:00:00", "tech" },
            new object[] { 4, "数据库技术", "关系数据库与搜索引擎的区别。", "2024-04-20 12:00:00", "news" },
        };

        public SearchEngineTests()
        {
            Directory.CreateDirectory(dir);
            // The entries and the extension dictionary path are static, so they are cleared to
            // keep one test's schema from leaking into the next.
            Schemaer.ClearEntries();
            Schemaer.ExtDictPath = string.Empty;
        }

        public void Dispose()
        {
            Schemaer.ClearEntries();
            Schemaer.ExtDictPath = string.Empty;
            // Cleanup is best effort, so a delete failure never fails a test that already passed.
            try { Directory.Delete(dir, true); } catch { }
        }

        /// <summary>
        /// The field names match the columns that Table creates. Calling it with no path names
        /// gives the single path "p1", and each path name maps to a subfolder of dir.
        /// </summary>
        private SchemaEntry NewEntry(params string[] paths)
        {
            SchemaEntry entry = new SchemaEntry(name);
            entry.AddField(new Field("InfoId", FieldValueType.Int, FieldIndexType.Index, FieldStoreType.Yes));
            entry.AddField(new Field("Title", FieldValueType.String, FieldIndexType.Analyzed, FieldStoreType.Yes, true, true));
            entry.AddField(new Field("Content", FieldValueType.String, FieldIndexType.Analyzed, FieldStoreType.Yes, true, true, 1f, 30));
            entry.AddField(new Field("PublishDate", FieldValueType.DateTime, FieldIndexType.Index, FieldStoreType.Yes));
            entry.AddField(new Field("Cate", FieldValueType.String, FieldIndexType.Index, FieldStoreType.Yes));
            entry.SearchFields = new string[] { "Title", "Content" };
            entry.HighlightPreTag = "<em>";
            entry.HighlightPostTag = "</em>";
            foreach (string p in paths.Length == 0 ? new[] { "p1" } : paths)
            {
                entry.AddIndexPath(p, Path.Combine(dir, p));
            }
            // Registers the entry under name, which is how Indexer(name, ...) and Searcher(name)
            // find it.
            entry.AddToSchemaer();
            return entry;
        }

        /// <summary>
        /// Columns added by name alone are string typed, so InfoId 3 is stored as "3". Each row
        /// array must match the five columns in order.
        /// </summary>
        private DataTable Table(params object[][] rows)
        {
            DataTable dt = new DataTable(name);
            foreach (string c in new[] { "InfoId", "Title", "Content", "PublishDate", "Cate" })
            {
                dt.Columns.Add(c);
            }
            foreach (object[] r in rows)
            {
                dt.Rows.Add(r);
            }
            return dt;
        }

        private void Index(string path, int buildType, params object[][] rows)
        {
            // The using block disposes the indexer before any search runs, so searches see the
            // written rows.
            using (Indexer indexer = new Indexer(name, path))
            {
                indexer.Add(Table(rows), 1, buildType);
            }
        }

        private static string[] Titles(SearchResult result)
        {
            // Returns titles in result order, with any highlight tags the searcher inserted.
            return ((DataTable)result.DataSource).Rows.Cast<DataRow>().Select(r => r["Title"].ToString()).ToArray();
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void IndexedRowsAreFoundByWordsAndCharactersWithHighlight(int buildType)
        {
            NewEntry();
            Index("p1", buildType, Rows);

            // Only row 2 has 北京, and its title comes back with the match wrapped in the entry's
            // tags.
            SearchResult two = new Searcher(name).Search("北京");
            Assert.Equal(new[] { "<em>北京</em>新闻" }, Titles(two));

            SearchResult longer = new Searcher(name).Search("搜索引擎");
            // Rows 1 and 4 both contain 搜索引擎. The order of hits is not part of this check, so the
            // ids are sorted before comparing.
            Assert.Equal(new[] { "1", "4" }, ((DataTable)longer.DataSource).Rows.Cast<DataRow>().Select(r => r["InfoId"].ToString()).OrderBy(s => s).ToArray());
            // Only row 1's title contains the word; row 4 matches through its content alone.
            Assert.Contains("<em>搜索引擎</em>", Titles(longer).Single(t => t.StartsWith("中文")));

            SearchResult single = new Searcher(name).Search("晴");
            Assert.Equal(1, single.Count);
            Assert.Contains("<em>晴</em>", ((DataTable)single.DataSource).Rows[0]["Content"].ToString());

            // Row 3 is the only row with "search", written in lower case, so this expects a
            // case-insensitive match.
            SearchResult english = new Searcher(name).Search("Search");
            Assert.Equal(1, english.Count);
        }

        [Fact]
        public void LongFieldIsCutToAHighlightedFragment()
        {
            NewEntry();
            // The sentence holding the query word sits between 110 characters on each side, 232 in
            // all. A highlighted result shorter than that shows the fragment is taken around the
            // match, not from the start.
            string longText = string.Concat(Enumerable.Repeat("今日天气晴朗适合出行。", 10)) + "本文介绍搜索引擎的原理。" + string.Concat(Enumerable.Repeat("今日天气晴朗适合出行。", 10));
            Index("p1", 1, new object[] { 9, "长文", longText, "2024-01-01", "x" });

            string content = ((DataTable)new Searcher(name).Search("搜索引擎").DataSource).Rows[0]["Content"].ToString();
            Assert.Contains("<em>搜索引擎</em>", content);
            Assert.True(content.Length < longText.Length);
        }

        [Fact]
        public void PagingSortFilterAndFieldFilterShapeTheHits()
        {
            NewEntry();
            Index("p1", 1, Rows);

            // 技术 matches rows 1 and 4. With one hit per page, Count stays 2 (all hits), PageCount
            // is 2, and page 2 holds a single row.
            SearchParameter page = new SearchParameter { QueryString = "技术", PageSize = 1, PageIndex = 2 };
            SearchResult paged = new Searcher(name).Search(page);
            Assert.Equal(2, paged.Count);
            Assert.Equal(2, paged.PageCount);
            Assert.Single(((DataTable)paged.DataSource).Rows);

            // 搜索 matches rows 1 and 4. With true, April's row 4 comes before January's row 1, and
            // false reverses the order.
            SearchParameter sorted = new SearchParameter { QueryString = "搜索", Sort = new SearchParameter.ResultSort("PublishDate", true) };
            Assert.Equal(new[] { "4", "1" }, ((DataTable)new Searcher(name).Search(sorted).DataSource).Rows.Cast<DataRow>().Select(r => r["InfoId"].ToString()).ToArray());
            sorted.Sort = new SearchParameter.ResultSort("PublishDate", false);
            Assert.Equal(new[] { "1", "4" }, ((DataTable)new Searcher(name).Search(sorted).DataSource).Rows.Cast<DataRow>().Select(r => r["InfoId"].ToString()).ToArray());

            // The bounds are given as yyyyMMdd. Of the 技术 hits, only row 4 (2024-04-20) falls
            // between them.
            SearchParameter filtered = new SearchParameter { QueryString = "技术", Filter = new SearchParameter.ResultFilter("PublishDate", "20240301", "20241231") };
            Assert.Equal(new[] { "4" }, ((DataTable)new Searcher(name).Search(filtered).DataSource).Rows.Cast<DataRow>().Select(r => r["InfoId"].ToString()).ToArray());

            SearchParameter byCate = new SearchParameter { QueryString = "技术" };
            // Row 4 contains 技术 but is "news", so the Cate filter drops it. Row 3 has no 技术 and is
            // still returned.
            byCate.FieldFilter = new System.Collections.Generic.Dictionary<string, string> { { "Cate", "tech" } };
            // With a MUST field filter the word clauses only rank: every "tech" row matches, the best first.
            Assert.Equal(new[] { "1", "3" }, ((DataTable)new Searcher(name).Search(byCate).DataSource).Rows.Cast<DataRow>().Select(r => r["InfoId"].ToString()).ToArray());

            // An index reader left open keeps its index files mapped into the process.
            int maps = File.ReadAllLines("/proc/self/maps").Count(l => l.Contains(dir));
            // An equal count of mappings before and after shows that SearchByInfoId releases what
            // it opened. The check reads /proc, so it needs Linux.
            SearchResult byId = new Searcher(name).SearchByInfoId(3);
            Assert.Equal("Lucene search engine", ((DataTable)byId.DataSource).Rows[0]["Title"]);
            Assert.Equal(maps, File.ReadAllLines("/proc/self/maps").Count(l => l.Contains(dir)));

            // A number range compares numbers: as text "10" sorts before "3" and "1" after it.
            Index("p1", 1, new object[] { 10, "十", "十", "2024-05-01", "tech" }, new object[] { 25, "廿五", "廿五", "2024-05-01", "tech" });
            // The filter is internal; the Lucene types are taken from the assembly it was bound to.
            Type range = typeof(Searcher).Assembly.GetType("NortaFen.SearchEngine.Search.CustomRangeFilter");
            // Creates a Lucene type by its name under Lucene.Net, taken from the assembly of
            // CustomRangeFilter's base type, passing args to its constructor.
            Func<string, object[], dynamic> lucene = (type, args) => Activator.CreateInstance(range.BaseType.Assembly.GetType("Lucene.Net." + type), args);
            // Opens a searcher directly on the existing p1 index folder instead of going through
            // Searcher.
            dynamic searcher = lucene("Search.IndexSearcher", new[] { range.BaseType.Assembly.GetType("Lucene.Net.Store.FSDirectory").GetMethod("GetDirectory").Invoke(null, new object[] { Path.Combine(dir, "p1"), false }) });
            // The "tech" rows are now 1, 3, 10 and 25. Compared as integers over 3 to 12, 3 and 10
            // fall inside, while 1 and 25 fall outside.
            dynamic hits = searcher.Search(lucene("Search.TermQuery", new[] { lucene("Index.Term", new object[] { "Cate", "tech" }) }), (dynamic)Activator.CreateInstance(range, "InfoId", "3", "12", FieldValueType.Integer), lucene("Search.Sort", new object[0]));
            // The ids are sorted as text, which is why "10" comes before "3" in the expected
            // array.
            Assert.Equal(new[] { "10", "3" }, Enumerable.Range(0, (int)hits.Length()).Select(i => (string)hits.Doc(i).GetField("InfoId").StringValue()).OrderBy(s => s).ToArray());
            // Closes the searcher this test opened itself, releasing its index files.
            searcher.Close();
        }

        [Fact]
        public void DeleteRemovesTheRowAndTwoIndexPathsAreMerged()
        {
            // Rows 1 and 2 go into p1 and rows 3 and 4 into p2, each with a different build type.
            NewEntry("p1", "p2");
            Index("p1", 1, Rows[0], Rows[1]);
            Index("p2", 2, Rows[2], Rows[3]);

            // 技术 is in row 1 (p1) and row 4 (p2), so a count of 2 shows that both paths are
            // searched together.
            Assert.Equal(2, new Searcher(name).Search("技术").Count);
            Assert.Equal(2, new Searcher(name, true).Search("技术").Count);

            using (Indexer indexer = new Indexer(name, "p2"))
            {
                // Delete works only on the p2 index. It returns 1 because only row 4 has InfoId 4
                // there, and afterwards only row 1 matches.
                Assert.Equal(1, indexer.Delete("InfoId", "4"));
            }
            Assert.Equal(new[] { "1" }, ((DataTable)new Searcher(name).Search("技术").DataSource).Rows.Cast<DataRow>().Select(r => r["InfoId"].ToString()).ToArray());
        }

        [Fact]
        public void SavedConfigValidatesAndLoadsBack()
        {
            SchemaEntry entry = new SchemaEntry(name);
            Field usn = new Field("UniqueSiteName");
            usn.IndexType = FieldIndexType.NoIndex;
            entry.AddField(usn);
            Field id = new Field("InfoId");
            id.IndexType = FieldIndexType.Index;
            id.ValueType = FieldValueType.Int;
            entry.AddField(id);
            Field title = new Field("Title");
            title.IndexType = FieldIndexType.Analyzed;
            title.IsHighlight = true;
            title.SummaryLength = 60;
            entry.AddField(title);
            entry.AddIndexPath("p1", Path.Combine(dir, "p1"));
            entry.SearchFields = new string[] { "Title" };
            entry.HighlightPreTag = "<span class=\"hl\">";
            entry.HighlightPostTag = "</span>";
            // These are set after AddField, yet the loaded config carries them. So the entry keeps
            // the same Field object, not a copy.
            id.IsInResult = false;
            id.Boost = 2.5f;
            SchemaEntry copy = entry.Clone();
            copy.RemoveField("Title");
            copy.AddIndexPath("p2", "p2");
            // The changes made to the clone leave the original's fields and paths untouched.
            Assert.True(entry.FieldExists("Title"));
            Assert.Null(entry.GetIndexPath("p2"));
            entry.AddToSchemaer();
            Schemaer.LuceneLockDir = dir;
            Assert.Equal(dir, Schemaer.LuceneLockDir);

            string file = Path.Combine(dir, "searchengine.config");
            Schemaer.SaveConfig(file, false);
            Assert.True(Schemaer.ValidateConfig(file));
            // Writing over the file that already exists must also succeed.
            Schemaer.SaveConfig(file, false);

            Schemaer.LoadConfig(file);
            SchemaEntry loaded = Schemaer.GetEntry(name);
            // The names come back different from the ones set: Analyzed loads as Tokenized, Index
            // as UnTokenized, NoIndex as NO and Int as Integer.
            Assert.Equal(FieldIndexType.Tokenized, loaded.GetField("Title").IndexType);
            Assert.True(loaded.GetField("Title").IsHighlight);
            Assert.Equal(60, loaded.GetField("Title").SummaryLength);
            Assert.Equal(FieldIndexType.UnTokenized, loaded.GetField("InfoId").IndexType);
            Assert.Equal(FieldValueType.Integer, loaded.GetField("InfoId").ValueType);
            Assert.Equal(FieldIndexType.NO, loaded.GetField("UniqueSiteName").IndexType);
            Assert.False(loaded.GetField("UniqueSiteName").IsHighlight);
            Assert.Equal("<span class=\"hl\">", loaded.HighlightPreTag);
            Assert.False(loaded.GetField("InfoId").IsInResult);
            Assert.Equal(2.5f, loaded.GetField("InfoId").Boost);

            string broken = Path.Combine(dir, "broken.config");
            // Title is saved as indextype="tokenized". Changing that to an unknown value must make
            // validation fail.
            File.WriteAllText(broken, File.ReadAllText(file).Replace("indextype=\"tokenized\"", "indextype=\"fuzzy\""));
            Assert.False(Schemaer.ValidateConfig(broken));
        }

        [Fact]
        public void ExtensionDictionaryWordIsKeptWholeAndFound()
        {
            string ext = Path.Combine(dir, "ext.txt");
            // The dictionary file holds one word per line.
            File.WriteAllText(ext, "云栖小镇\n");
            Schemaer.ExtDictPath = ext;
            // With the path set, the segmenter keeps the four-character word as a single token.
            Assert.Contains("云栖小镇", new WordSegmentV1().Segment("我在云栖小镇工作"));

            NewEntry();
            // Row 8 holds 小镇 and 云栖 only as separate parts in different fields, so only row 7,
            // which has the whole word, is expected to match.
            Index("p1", 1, new object[] { 7, "云栖小镇介绍", "小镇风光", "2024-01-01", "x" }, new object[] { 8, "小镇生活", "云栖", "2024-01-01", "x" });
            Assert.Equal(new[] { "<em>云栖小镇</em>介绍" }, Titles(new Searcher(name).Search("云栖小镇")));
        }
    }
}
