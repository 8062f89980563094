/*
 * Reads and writes tag words in the se_tags table through SqlSugar, with each method opening a new
 * client from GetInstance using the connection string and database type in the settings. Build
 * state is kept in lastbuildtime as an int timestamp, and GetNext and GetLatestList use it,
 * treating 0 as not built and above 0 as built. TagBuilder calls GetRandomList for every word
 * page. GetSearchTagList looks words up through the search engine on the site named
 * "specsitetagdata" instead of the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SqlSugar;
using NortaFen.SearchEngine.Search;
using NortaFen.SearchEngine.Utils;

namespace NortaFen.SiteSearch.Core
{
    public class TagFactory
    {       
        /// <summary>
        /// 添加单条数据
        /// </summary>
        /// <param name="info"></param>
        public static void Add(TagInfo info)
        {
            // Every call builds its own client, and IsAutoCloseConnection closes the connection
            // after the command.
            SqlSugarClient db = GetInstance();
            db.Insertable<TagInfo>(info).ExecuteCommand();
        }

        /// <summary>
        /// 批量插入
        /// </summary>
        /// <param name="list"></param>
        public static void BatchAdd(List<TagInfo> list)
        {
            SqlSugarClient db = GetInstance();

            // Each row is inserted by its own command, so an exception partway through leaves the
            // rows before it in the table.
            foreach (TagInfo info in list)
            {
                db.Insertable<TagInfo>(info).ExecuteCommand();
            }
        }

        public static void Delete(int wordid)
        {
            SqlSugarClient db = GetInstance();
            // A wordid with no row deletes nothing.
            db.Deleteable<TagInfo>().Where(it => it.wordid == wordid).ExecuteCommand();
        }

        public static void Update(TagInfo info)
        {
            SqlSugarClient db = GetInstance();
            // The row is matched by its primary key wordid, which SugarColumn marks on TagInfo.
            db.Updateable<TagInfo>(info).ExecuteCommand();
        }

        /// <summary>
        /// 修改生成状态
        /// </summary>
        /// <param name="wordid"></param>
        /// <param name="lastbuildtime"></param>
        public static void UpdateBuildtime(int wordid, int lastbuildtime)
        {
            SqlSugarClient db = GetInstance();
            // lastbuildtime is stored as an int timestamp, which TagInfo.lastbuildtimeview turns
            // back into a date through Utils.TimestampToDate.
            string sql = "update se_tags set lastbuildtime=" + lastbuildtime + " where wordid=" + wordid;
            db.Ado.ExecuteCommand(sql);
        }

        /// <summary>
        /// 根据wordid获取实体
        /// </summary>
        /// <param name="wordid"></param>
        /// <returns></returns>
        public static TagInfo Get(int wordid)
        {
            SqlSugarClient db = GetInstance();
            // InSingle looks the row up by the primary key wordid.
            return db.Queryable<TagInfo>().InSingle(wordid);
        }

        /// <summary>
        /// 根据ID与状态取下一个词汇
        /// </summary>
        /// <param name="lastId"></param>
        /// <param name="isbuild">true：取已生成，flase：取未生成</param>
        /// <returns></returns>
        public static TagInfo GetNext(int lastId, bool isbuild)
        {
            SqlSugarClient db = GetInstance();
            string whereStr = "";
            // The comparison on wordid is strict, so callers can walk the table by passing back
            // the last wordid they got; starting from 0 returns the lowest matching wordid.
            if (isbuild)
            {
                whereStr = "lastbuildtime>0 and wordid>" + lastId;
            }
            else
            {
                whereStr = "lastbuildtime=0 and wordid>" + lastId;
            }
            // Ascending order with First returns only the next matching row after lastId.
            return db.Queryable<TagInfo>()
                     .Where(whereStr)
                     .OrderBy("wordid asc")
                     .First();
        }

        /// <summary>
        /// 是否已经存在记录
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public static bool Exist(string word)
        {
            SqlSugarClient db = GetInstance();
            // Matches the exact word text.
            return db.Queryable<TagInfo>().Single(ti => ti.word == word) != null ;
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="pageSize">分页大小</param>
        /// <param name="pageIndex">当前页码</param>
        /// <param name="whereSql">查询，如："lastbuildtime>0"</param>
        /// <param name="orderBy">排序，如："wordid desc"</param>
        /// <param name="totalcount">总记录数</param>
        /// <returns>词汇列表</returns>
        public static List<TagInfo> GetList(int pageSize, int pageIndex, string whereSql, string orderBy, ref int totalcount)
        {
            SqlSugarClient db = GetInstance();
            // Only an empty string falls back to "wordid desc"; a null orderBy is passed through
            // as it is.
            string _orderBy = orderBy == "" ? "wordid desc" : orderBy;
            // ToPageList fills totalcount with the number of rows matching whereSql across all
            // pages, not just the returned page.
            return db.Queryable<TagInfo>()
                     .Where(whereSql)
                     .OrderBy(_orderBy)
                     .ToPageList(pageIndex, pageSize, ref totalcount);
        }

        /// <summary>
        /// 查询已建标签
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public static List<TagInfo> GetLatestList(int count)
        {
            SqlSugarClient db = GetInstance();
            // Built tags only, highest wordid first.
            return db.Queryable<TagInfo>()
                      .Where("lastbuildtime>0")
                      .OrderBy("wordid desc")
                      .Take(count)
                      .ToList();
        }

        /// <summary>
        /// 查询最新标签（不限生成状态）
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public static List<TagInfo> GetLatestListForNew(int count)
        {
            SqlSugarClient db = GetInstance();
            // Unlike GetLatestList, this does not filter on lastbuildtime.
            return db.Queryable<TagInfo>().OrderBy("wordid desc").Take(count).ToList();
        }

        /// <summary>
        /// 获取随机词汇
        /// </summary>
        /// <returns></returns>
        public static List<TagInfo> GetRandomList(int count)
        {
            SettingInfo siteset = SettingFactory.Get();

            string sql = "";
            // The random ordering uses RAND() with LIMIT on MySQL and TOP with NEWID() on SQL
            // Server. As in GetInstance, any value other than "mssql" is MySQL.
            if (siteset.TagDbType != "mssql")
            {
                sql = string.Format("select * from se_tags order by RAND() limit {0}", count);
            }
            else
            {
                sql = string.Format("SELECT top {0} * FROM se_tags ORDER BY NEWID()", count);
            }

            SqlSugarClient db = GetInstance();
            // SqlQueryable runs the raw SQL and maps the columns onto TagInfo.
            return db.SqlQueryable<TagInfo>(sql).ToList();
        }

        /// <summary>
        /// 根据关键词检索指定的记录
        /// </summary>
        /// <param name="kw"></param>
        /// <returns></returns>
        public static List<TagInfo> GetSearchTagList(string kw, int count)
        {           
            // Without a site named "specsitetagdata" the result is an empty list, not an error.
            SiteInfo site = SiteFactory.Get("specsitetagdata");
            if (site == null) {
                return new List<TagInfo>();
            }

            SearchParameter parameter = new SearchParameter();
            parameter.PageSize = count;
            parameter.PageIndex = 1;
            parameter.QueryString = kw;

            // The default searcher of that site is used, without the highlight blanking that
            // BuildWordHtml applies.
            SearchResult result = new Searcher(site.UniqueSiteName).Search(parameter);

            List<TagInfo> list = new List<TagInfo>();

            DataTable dt = (DataTable)result.DataSource;
            
            TagInfo info = null;
            foreach (DataRow dr in dt.Rows)
            {
                info = new TagInfo();
                // The title goes through HtmlHelper.StripHtml before it becomes the word.
                info.word = HtmlHelper.StripHtml(dr["Title"].ToString());
                // InfoId must parse as an int or int.Parse throws; the returned items carry only
                // word and wordid, leaving wordpy null and lastbuildtime 0.
                info.wordid = int.Parse(dr["InfoId"].ToString());
                list.Add(info);
            }
            return list;
        }

        #region private
        /// <summary>
        /// 获取实例
        /// </summary>
        /// <returns></returns>
        private static SqlSugarClient GetInstance()
        {
            SettingInfo siteset = SettingFactory.Get();
            // "mssql" selects SQL Server and any other value MySQL; InitKeyType.Attribute makes
            // SqlSugar read the key and identity from the SugarColumn attributes on TagInfo.
            return new SqlSugarClient(new ConnectionConfig { ConnectionString = siteset.TagDbConnectionString, DbType = siteset.TagDbType == "mssql" ? SqlSugar.DbType.SqlServer : SqlSugar.DbType.MySql, IsAutoCloseConnection = true, InitKeyType = SqlSugar.InitKeyType.Attribute });
        }
        #endregion
    }

    /// <summary>
    /// 标签词汇实体
    /// </summary>
    [SugarTable("se_tags")]
    public class TagInfo
    {
        public TagInfo()
        { }
        /// <summary>
        /// Sets all four stored columns, including wordid, which the table treats as an identity
        /// key.
        /// </summary>
        public TagInfo(int wordid, string word, string wordpy, int lastbuildtime)
        {
            this.wordid = wordid;
            this.word = word;
            this.wordpy = wordpy;
            this.lastbuildtime = lastbuildtime;
        }

        /// <summary>
        /// Backing field of wordid, the identity primary key that Get, Update and Delete key on and
        /// that the generated page paths end with.
        /// </summary>
        private int _wordid;


        /// <summary>
        /// wordid
        /// </summary>
        [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
        public int wordid
        {
            get { return _wordid; }
            set { _wordid = value; }
        }
        /// <summary>
        /// 词汇内容
        /// </summary>
        public string word { get; set; }
        /// <summary>
        /// 词汇拼音
        /// </summary>
        public string wordpy { get; set; }
        /// <summary>
        /// 最后生成的时间
        /// </summary>
        public int lastbuildtime { get; set; }

        /// <summary>
        /// 显示生成日期
        /// </summary>
        [SugarColumn(IsIgnore = true)]
        public DateTime lastbuildtimeview { get { return Utils.TimestampToDate(lastbuildtime); } }
        /// <summary>
        /// 标签路径
        /// </summary>
        [SugarColumn(IsIgnore = true)]
        public string tagpath { get { return wordpy.ToLower() + wordid.ToString().Substring(wordid.ToString().Length - 1, 1) + "/" + wordid.ToString() + ".html"; } }

        /// <summary>
        /// 标签编号URL，在动态路由中使用
        /// </summary>
        [SugarColumn(IsIgnore = true)]
        public string tagurl {
            // Gives only the file name, such as "1234.html" for wordid 1234, without the pinyin
            // folder that tagpath includes.
            get {
                return wordid + ".html";
            }
        }
    }
}
