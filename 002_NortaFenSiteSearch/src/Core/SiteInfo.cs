/*
 * Holds one site's settings: how to reach its database, which table columns map to the search
 * fields, and the bookkeeping for building and updating its indexes. SiteFactory loads and saves
 * instances through SerializationHelper, and the field initializers set the values a newly
 * constructed site starts with. Instances sort by OrderNo through CompareTo, and the
 * DBConnectionString getter builds a connection string from the separate host, name, user and
 * password settings when no explicit one is stored.
 */
namespace NortaFen.SiteSearch.Core
{
	/// <summary>
	/// 站点实体类
	/// </summary>
	[System.Serializable()]
	public class SiteInfo : System.IComparable
	{
		#region 站点信息

		/// <summary>
		/// Also used by SiteFactory as the config file name, the index folder name and the schema
		/// entry name, so renaming a saved site points it at different files.
		/// </summary>
		private string _UniqueSiteName;

		/// <summary>
		/// 唯一的站点名称
		/// </summary>
		public string UniqueSiteName
		{
			get { return _UniqueSiteName; }
			set { _UniqueSiteName = value; }
		}


		/// <summary>
		/// 是否为专门站点配置数据
		/// </summary>
		public bool IsSpecialSite
		{
			// Set to true for the tag site that SiteFactory.SaveSpecSite creates; GetAllNotSpec
			// leaves such sites out.
			get;
			set;
		}

		private string _SiteName;
		/// <summary>
		/// 站点名称
		/// </summary>
		public string SiteName
		{
			get { return _SiteName; }
			set { _SiteName = value; }
		}

		/// <summary>
		/// Defaults to 1; CompareTo subtracts OrderNo values, so smaller numbers sort first and
		/// equal numbers compare as 0.
		/// </summary>
		private int _OrderNo = 1;
		/// <summary>
		/// 序号(越小越靠前)
		/// </summary>
		public int OrderNo
		{
			get { return _OrderNo; }
			set { _OrderNo = value; }
		}



		/// <summary>
		/// Both display flags start as true, so a newly constructed site shows results on PC and on
		/// mobile until one is turned off.
		/// </summary>
		private bool _isShowForPc = true;
		/// <summary>
		/// PC上显示搜索结果
		/// </summary>
		public bool IsShowForPc
		{
			get { return _isShowForPc; }
			set { _isShowForPc = value; }
		}

		private bool _isShowForMobile = true;
		/// <summary>
		/// 手机上显示搜索结果
		/// </summary>
		public bool IsShowForMobile
		{
			get { return _isShowForMobile; }
			set { _isShowForMobile = value; }
		}

		private string _searchResultOrder = string.Empty;
		/// <summary>
		/// 搜索结果排序规则
		/// </summary>
		public string SearchResultOrder
		{
			get { return _searchResultOrder; }
			set { _searchResultOrder = value; }
		}

		private int _boostNo = 1;
		/// <summary>
		/// 分数权重
		/// </summary>
		public int BoostNo
		{
			get { return _boostNo; }
			set { _boostNo = value; }
		}

        /// <summary>
        /// 更新索引方式
        /// </summary>
        public int IndexBuildType { get; set; } = 1;  

		#endregion



		#region 数据提取定义
		/// <summary>
		/// 数据库类型
		/// </summary>
		private string _DBType = "mssql";
		///<summary>
		/// 数据库类型
		///</summary>
		public string DBType
		{
			get { return _DBType; }
			set { _DBType = value; }
		}



		/// <summary>
		/// Empty by default, which makes the getter build the string from DBType and the separate
		/// DB settings.
		/// </summary>
		private string _DBConnectionString = "";
		/// <summary>
		/// 数据库连接字符串,如server=203.0.113.10,1433;DataBase=sampledb;Uid=user;Pwd=password
		/// 未填写时按DBHost、DBName、DBUser、DBPwd等设置生成
		/// </summary>
		public string DBConnectionString
		{
			get 
			{
				// A stored value of one character or less counts as not set and falls through to
				// the built string.
				if (_DBConnectionString.Length > 1)
				{
					return _DBConnectionString;
				}

				// Only the exact lowercase values "mssql" and "mysql" are recognised; "MySql" or
				// "MSSQL" falls through to the empty result.
				if (this.DBType == "mssql")
				{
					// Example: DBHost "h", DBName "d", DBUser "u", DBPwd "p" gives
					// Server=h;DataBase=d;Uid=u;Pwd=p; a null part formats as an empty string.
					return string.Format("Server={0};DataBase={1};Uid={2};Pwd={3}", this.DBHost, this.DBName, this.DBUser, this.DBPwd);
				}
				else if (this.DBType == "mysql")
				{
                    // Port falls back to 3306 when DBPort is null or empty; DBCharset is inserted
                    // as it stands, so a null charset leaves "character set=" empty.
                    var port = string.IsNullOrEmpty(this.DBPort) ? "3306" : this.DBPort;
                    return string.Format("server={0};database={1};user id={2}; password={3};Port={4};character set={5};Old Guids=true;SslMode = None", this.DBHost, this.DBName, this.DBUser, this.DBPwd, port, this.DBCharset);
				}
				// Any other DBType without an explicit string yields an empty string, not null.
				return string.Empty;   
			}
			// The setter stores the value as given; reading it back returns the built string
			// instead whenever the stored one is shorter than two characters.
			set { _DBConnectionString = value; }
		}

		private string _DBTable = string.Empty;
		/// <summary>
		/// 数据库表
		/// </summary>
		public string DBTable
		{
			get { return _DBTable; }
			set { _DBTable = value; }
		}

		private string _DBColumnList = string.Empty;
		/// <summary>
		/// * 数据库字段列表
		/// </summary>
		public string DBColumnList
		{
			get { return _DBColumnList; }
			set { _DBColumnList = value; }
		}

		private string _WhereSql = string.Empty;
		/// <summary>
		/// * Where条件，不需要我给你写Where这个单词 如:SortRank>10 and ChannelId in (1,2,3,4)
		/// </summary>
		public string WhereSql
		{
			get { return _WhereSql; }
			set { _WhereSql = value; }
		}

		private string _CustomSql = string.Empty;
		/// <summary>
		/// 自定义SQL(如果填写本项,则上面4项设置无效)
		/// </summary>
		public string CustomSql
		{
			get { return _CustomSql; }
			set { _CustomSql = value; }
		}

		/// <summary>
		/// 备用的,方便程序迁移.
		/// </summary>
		public string DBHost { get; set; }
		/// <summary>
		/// DBName;
		/// </summary>
        public string DBName { get; set; }
		/// <summary>
		/// DBUser;
		/// </summary>
		public string DBUser { get; set; }
		/// <summary>
		/// DBPwd;
		/// </summary>
		public string DBPwd { get; set; }
		/// <summary>
		/// DBPort;
		/// </summary>
		public string DBPort { get; set; }
		/// <summary>
		/// DBCharset;
		/// </summary>
		public string DBCharset { get; set; }
		#endregion


		#region 字段映射

		private string _InfoId = string.Empty;
		/// <summary>
		/// 数据ID字段
		/// </summary>
		public string InfoId
		{
			get { return _InfoId; }
			set { _InfoId = value; }
		}


		private string _Title = string.Empty;
		/// <summary>
		/// 标题字段
		/// </summary>
		public string Title
		{
			get { return _Title; }
			set { _Title = value; }
		}


		private string _Content = string.Empty;
		/// <summary>
		/// 内容字段
		/// </summary>
		public string Content
		{
			get { return _Content; }
			set { _Content = value; }
		}

		private string _PublishDate = string.Empty;
		/// <summary>
		/// 发布时间字段
		/// </summary>
		public string PublishDate
		{
			get { return _PublishDate; }
			set { _PublishDate = value; }
		}


		private string _PublishDateType = "date";
		/// <summary>
		/// 发布时间字段类型
		/// </summary>
		public string PublishDateType
		{
			get { return _PublishDateType; }
			set { _PublishDateType = value; }
		}


		private string _Url = string.Empty;
		/// <summary>
		/// URL字段(里面可以配置可变变量,如{infoid}类似URL重写中的规则)
		/// </summary>
		public string Url
		{
			// SiteFactory.SaveSpecSite stores "{infoid}.html" here as such a template for the tag
			// site.
			get { return _Url; }
			set { _Url = value; }
		}


		private string _MobileUrl = string.Empty;
		/// <summary>
		/// 移动URL字段(里面可以配置可变变量,如{infoid}类似URL重写中的规则)
		/// </summary>
		public string MobileUrl
		{
			get { return _MobileUrl; }
			set { _MobileUrl = value; }
		}


		private string _Author = string.Empty;
		/// <summary>
		/// 作者字段
		/// </summary>
		public string Author
		{
			get { return _Author; }
			set { _Author = value; }
		}


		private string _ThumbPicUrl = string.Empty;
		/// <summary>
		/// 缩略图字段
		/// </summary>
		public string ThumbPicUrl
		{
			get { return _ThumbPicUrl; }
			set { _ThumbPicUrl = value; }
		}

		private bool _IsGetThumbFromContent = false;
		/// <summary>
		/// 从内容中提取缩略图
		/// </summary>
		public bool IsGetThumbFromContent
		{
			get { return _IsGetThumbFromContent; }
			set { _IsGetThumbFromContent = value; }
		}


		private string _Summary = string.Empty;
		/// <summary>
		/// 概述字段
		/// </summary>
		public string Summary
		{
			get { return _Summary; }
			set { _Summary = value; }
		}


		private string _Tag = string.Empty;
		/// <summary>
		/// 关键词字段
		/// </summary>
		public string Tag
		{
			get { return _Tag; }
			set { _Tag = value; }
		}

		private string _CustomContent = string.Empty;
		/// <summary>
		/// 自定义数据字段
		/// </summary>
		public string CustomContent
		{
			get { return _CustomContent; }
			set { _CustomContent = value; }
		}

		private string _ContentPicUrls = string.Empty;
		/// <summary>
		/// 内容图片路径集合字段
		/// </summary>
		public string ContentPicUrls
		{
			get { return _ContentPicUrls; }
			set { _ContentPicUrls = value; }
		}



		private string _Cate1 = string.Empty;
		/// <summary>
		/// 分类字段-1
		/// </summary>
		public string Cate1
		{
			get { return _Cate1; }
			set { _Cate1 = value; }
		}

		private string _Cate2 = string.Empty;
		/// <summary>
		/// 分类字段-2
		/// </summary>
		public string Cate2
		{
			get { return _Cate2; }
			set { _Cate2 = value; }
		}

		private string _Cate3 = string.Empty;
		/// <summary>
		/// 分类字段-3
		/// </summary>
		public string Cate3
		{
			get { return _Cate3; }
			set { _Cate3 = value; }
		}

		private string _Cate4 = string.Empty;
		/// <summary>
		/// 分类字段-4
		/// </summary>
		public string Cate4
		{
			get { return _Cate4; }
			set { _Cate4 = value; }
		}

		private string _Cate5 = string.Empty;
		/// <summary>
		/// 分类字段-5
		/// </summary>
		public string Cate5
		{
			get { return _Cate5; }
			set { _Cate5 = value; }
		}

		private string _CateList1 = string.Empty;
		/// <summary>
		/// 分类字段-列表-1
		/// </summary>
		public string CateList1
		{
			get { return _CateList1; }
			set { _CateList1 = value; }
		}

		private string _CateList2 = string.Empty;
		/// <summary>
		/// 分类字段-列表-2
		/// </summary>
		public string CateList2
		{
			get { return _CateList2; }
			set { _CateList2 = value; }
		}

		private string _CateList3 = string.Empty;
		/// <summary>
		/// 分类字段-列表-3
		/// </summary>
		public string CateList3
		{
			get { return _CateList3; }
			set { _CateList3 = value; }
		}

		private string _CateList4 = string.Empty;
		/// <summary>
		/// 分类字段-列表-4
		/// </summary>
		public string CateList4
		{
			get { return _CateList4; }
			set { _CateList4 = value; }
		}

		private string _CateList5 = string.Empty;
		/// <summary>
		/// 分类字段-列表-5
		/// </summary>
		public string CateList5
		{
			get { return _CateList5; }
			set { _CateList5 = value; }
		}

		#endregion


		#region 索引定义

		/// <summary>
		/// 是否已建索引
		/// </summary>
		private bool _IsBuildIndex = false;
		/// <summary>
		/// 是否已建索引
		/// </summary>
		public bool IsBuildIndex
		{
			get { return _IsBuildIndex; }
			set { _IsBuildIndex = value; }
		}

		/// <summary>
		/// 最后一次索引时间
		/// </summary>
		private System.DateTime _LastIndexDate = System.DateTime.MinValue;
		/// <summary>
		/// 最后一次索引时间
		/// </summary>
		public System.DateTime LastIndexDate
		{
			get { return _LastIndexDate; }
			set { _LastIndexDate = value; }
		}

		/// <summary>
		/// 最后一次索引记录ID
		/// </summary>
		private int _LastIndexDocId = 0;
		/// <summary>
		/// 最后一次索引记录ID
		/// </summary>
		public int LastIndexDocId
		{
			get { return _LastIndexDocId; }
			set { _LastIndexDocId = value; }
		}

		/// <summary>
		/// 每次索引记录数
		/// </summary>
		private int _PerIndexRecordCount = 200000;
		/// <summary>
		/// 每次索引记录数
		/// </summary>
		public int PerIndexRecordCount
		{
			get { return _PerIndexRecordCount; }
			set { _PerIndexRecordCount = value; }
		}

		/// <summary>
		/// 当前索引号
		/// </summary>
		private int _CurrentIndexNo = 0;
		/// <summary>
		/// 当前索引号
		/// </summary>
		public int CurrentIndexNo
		{
			get { return _CurrentIndexNo; }
			set { _CurrentIndexNo = value; }
		}

		/// <summary>
		/// 索引号集合
		/// </summary>
		private System.Collections.Generic.List<int> _IndexNoList = new  System.Collections.Generic.List<int>();
		/// <summary>
		/// 索引号集合
		/// </summary>
		public System.Collections.Generic.List<int> IndexNoList
		{
			// Starts as an empty list rather than null; SiteToSchema turns each number into an
			// index key and subfolder, e.g. {0, 1} for site "news" gives news0 and news1 under
			// indexfiles\news.
			get { return _IndexNoList; }
			set { _IndexNoList = value; }
		}



		/// <summary>
		/// 自动更新索引方式
		/// </summary>
		private int _AutoUpdateIndexMode = 1;
		/// <summary>
		/// 自动更新索引方式
		/// </summary>
		public int AutoUpdateIndexMode
		{
			get { return _AutoUpdateIndexMode; }
			set { _AutoUpdateIndexMode = value; }
		}


		/// <summary>
		/// 多少分钟自动更新一次
		/// </summary>
		private int _AutoUpdateMinutes = 60;
		/// <summary>
		/// 多少分钟自动更新一次
		/// </summary>
		public int AutoUpdateMinutes
		{
			get { return _AutoUpdateMinutes; }
			set { _AutoUpdateMinutes = value; }
		}

		/// <summary>
		/// 自动更新步长(多少条信息自动更新一次,优先级高于AutoUpdateMinutes)
		/// </summary>
		private int _AutoUpdateStep = 1000;
		/// <summary>
		/// 自动更新步长(多少条信息自动更新一次,优先级高于AutoUpdateMinutes)
		/// </summary>
		public int AutoUpdateStep
		{
			get { return _AutoUpdateStep; }
			set { _AutoUpdateStep = value; }
		}

		/// <summary>
		/// 不索引空内容
		/// </summary>
		private bool _IsNotIndexEmptyContent = false;
		/// <summary>
		/// 不索引空内容
		/// </summary>
		public bool IsNotIndexEmptyContent
		{
			get { return _IsNotIndexEmptyContent; }
			set { _IsNotIndexEmptyContent = value; }
		}

		#endregion


		#region IComparable 成员

		/// <summary>
		/// 比较类
		/// </summary>
		/// <param name="obj"></param>
		/// <returns>0:相等，大于0：大于，小于0：小于</returns>
		public int CompareTo(object obj)
		{
			// The as cast yields null for a null or non-SiteInfo argument, and both cases sort
			// this instance after it by returning 1.
			SiteInfo other = obj as SiteInfo;
			if (other == null)
			{
				return 1;
			}

			// Returns the OrderNo difference, e.g. 3 against 10 gives -7 so this site comes first;
			// List.Sort uses only the sign.
			return this.OrderNo - other.OrderNo;
		}

		#endregion


	}
}
