/*
 * Holds the search site's settings in one mutable object: SEO text for the home and result pages,
 * desktop and mobile branding and ads, keyword-suggestion and word-filter switches, result display
 * lengths, database connection settings for spider, tag, word-list, extension and related-topic
 * stores, and mail settings. Most settings are a private field initialised to its default and a
 * public property that reads and writes it with no validation. Some settings are auto-properties
 * with inline defaults instead. Callers share state only through these properties, and no setter
 * changes any setting other than its own.
 */
using System;
using System.Xml.Serialization;

namespace NortaFen.SiteSearch.Core
{
    /// <summary>
    /// Because the class is marked [Serializable], field-based serializers key data by field name,
    /// so renaming a private field changes the stored shape even when its property keeps the same
    /// name.
    /// </summary>
    [Serializable]
    public class SettingInfo
    {
        /// <summary>
        /// SEO-首页标题， 非搜索结果列表页面的html标题
        /// </summary>
        private string _homeTitle = "云搜站内搜索引擎";
        /// <summary>
        /// SEO-首页网页描述，非搜索结果列表页面的html描述
        /// </summary>
        private string _homeDescription = "云搜站内搜索引擎是面向互联网网站的站内搜索解决方案，其针对网站使用数据库搜索性能差，体验差等问题，将搜索引擎技术应用于站内搜索；本系统具备中文分词，智能摘要，关键词高亮等技术，可与数据库无缝集成，支持MS SQL Server，My SQL数据库。";
        /// <summary>
        /// SEO-首页关键词，非搜索结果列表页面的html关键词
        /// </summary>
        private string _homeKeyword = "云搜站内搜索引擎,云搜站内搜索,站内搜索引擎,站内搜索";


        /// <summary>
        /// SEO-搜索结果列表页面标题
        /// </summary>
        private string _listTitle = "{searchkw}-云搜站内搜索引擎";
        /// <summary>
        /// SEO-搜索结果列表页面描述
        /// </summary>
        private string _listDescription = "云搜站内搜索引擎搜索结果列表页面";
        /// <summary>
        /// SEO-搜索结果列表页面关键词
        /// </summary>
        private string _listKeyword = "云搜站内搜索引擎,云搜站内搜索,站内搜索引擎,站内搜索";


        /// <summary>
        /// 默认搜索站点ID， 当搜索参数中没指定siteid时，调用的默认站点
        /// </summary>
        private string _defaultSite = "ALL";
        /// <summary>
        /// 是否模糊搜索
        /// </summary>
        private bool _isFuzzy = true;



        /// <summary>
        /// 是否开启搜索框自动完成
        /// </summary>
        private bool _isAutoCompleteSearchKw = false;
        /// <summary>
        /// 是否显示相关搜索
        /// </summary>
        private bool _isShowRelateSearchKw = false;
        /// <summary>
        /// 是否保存搜索历史
        /// </summary>
        private bool _isSaveSearchHistory = false;
        /// <summary>
        /// 保存搜索历史的域名
        /// </summary>
        private string _saveSearchHistoryInDomain = string.Empty;
        /// <summary>
        /// 是否显示最近搜索
        /// </summary>
        private bool _isShowLatestSearchKeyWord = false;
        /// <summary>
        /// 显示最近搜索数量
        /// </summary>
        private int _showLatestSearchKeyWordCount = 10;

        /// <summary>
        /// 最近搜索列表
        /// </summary>
        private string _latestSearchKeyWordList = string.Empty;
        /// <summary>
        /// 是否显示热门搜索
        /// </summary>
        private bool _isShowHotSearchKeyWord = false;

        /// <summary>
        /// 热搜搜索词列表
        /// </summary>
        private string _hotSearchKeyWordList = string.Empty;

        /// <summary>
        /// 显示热搜显示数量
        /// </summary>
        private int _showHotSearchKeyWordCount = 10;
        /// <summary>
        /// 搜索结果页显示内容图
        /// </summary>
        private bool _isShowPhoto = false;
        /// <summary>
        /// 是否开启页面搜索
        /// </summary>
        private bool _isSynonym = false;
        /// <summary>
        /// 默认false, 是否开启标签搜索,如果为true， 搜索过滤标签得到的关键词搜索结果与使用db的情况下搜索结果一致; 如果开启, 将使用索引中的tag字段作为搜索条件。
        /// </summary>
        private bool _IsSearchTag = false;
        /// <summary>
        /// 是否显示内容图片
        /// </summary>
        private bool _IsShowContentPics = false;

        /// <summary>
        /// 显示内容图片数量
        /// </summary>
        private int _ShowContentPicCount = 6;

        /// <summary>
        /// 搜索结果页是否显示站点
        /// </summary>
        private bool _IsShowCateInSearchResult = false;
        /// <summary>
        /// 是否开启保留字过滤
        /// </summary>
        private bool _IsUseSearchWord = false;
        /// <summary>
        /// 是否开启批量删除保留字
        /// </summary>
        private bool _IsSafeFilter = false;
        /// <summary>
        /// 是否开启禁止词添加功能
        /// </summary>
        private bool _IsFilterword = false;

        /// <summary>
        /// 是否使用自定义词库
        /// </summary>
        public bool IsUseExtWords { get; set; }

        /// <summary>
        /// 禁止词过滤的内容
        /// </summary>
        public string FilterWords { get; set; } = "";

        /// <summary>
        /// 禁止词过滤模式
        /// </summary>
        private string _filterwordmode = "removekw";

        /// <summary>
        /// 是否启用移动版本
        /// </summary>
        private bool _isMobileVersion = false;

        /// <summary>
        /// 是否Url重写
        /// </summary>
        private bool _isUrlrewrite = false;

        /// <summary>
        /// Url重写规则
        /// </summary>
        private string _urlRewriteRule = string.Empty;

        /// <summary>
        /// 是否自动更新索引
        /// </summary>
        private bool _isAutoUpdateIndex = false;

        /// <summary>
        /// 是否开启记录错误日志
        /// </summary>
        private bool _isSaveErrorInfo = false;

        /// <summary>
        /// 搜索首页logo
        /// </summary>
        private string _homeLogo = "/images/logo_index.gif";
        /// <summary>
        /// 列表页面logo
        /// </summary>
        private string _listLogo = "/images/logo.png";
        /// <summary>
        /// 版权信息
        /// </summary>
        private string _copyright = "Powered by NortaFen SiteSearch";

        /// <summary>
        /// 索引内容最大长度
        /// </summary>
        private int _indexContentMaxLength = 2000;
        /// <summary>
        /// 搜索结果标题截取长度
        /// </summary>
        private int _searchResultTitleLength = 90;
        /// <summary>
        /// 搜索结果摘要截取长度
        /// </summary>
        private int _searchResultSummaryLength = 90;

        /// <summary>
        /// 搜索结果每页数量
        /// </summary>
        private int _searchResultPageSize = 10;

        /// <summary>
        /// 序列号
        /// </summary>
        private string _licence = string.Empty;

        /// <summary>
        /// 搜索结果页广告
        /// </summary>
        private string _searchResultAd = string.Empty;
        /// <summary>
        /// 搜索首页广告
        /// </summary>
        private string _searchHomeAd = string.Empty;

        /// <summary>
        /// 移动版搜索首页广告
        /// </summary>
        private string _msearchHomeAd = string.Empty;
        /// <summary>
        /// 移动版搜索结果页广告
        /// </summary>
        private string _msearchResultAd = string.Empty;


        /// <summary>
        /// 移动版搜索首页logo
        /// </summary>
        private string _mhomeLogo = "/images/logo_m.png";
        /// <summary>
        /// 移动版搜索结果页面logo
        /// </summary>
        private string _mlistLogo = "/images/logo_m.png";
        /// <summary>
        /// 版权信息
        /// </summary>
        private string _mcopyright = "Copyright 2013-2099 NortaFen Software,All Rights Reserved";

        /// <summary>
        /// 移动版首页标题
        /// </summary>
        private string _mhomeTitle = "云搜站内搜索引擎移动版";
        /// <summary>
        /// 移动版搜索结果页面标题
        /// </summary>
        private string _mlistTitle = "{searchkw}-云搜站内搜索引擎移动版";

        /// <summary>
        /// spider数据库类型
        /// </summary>
        private string _spiderDbType = "mysql";
        /// <summary>
        /// spider数据库连接字符串
        /// </summary>
        private string _spiderDbConnectionString = string.Empty;


        /// <summary>
        /// Tag数据库连接字符串
        /// </summary>
        private string _tagDbConnectionString = string.Empty;
        /// <summary>
        /// tag库数据库类型
        /// </summary>
        private string _tagDbType = "mysql";
        /// <summary>
        /// 建立标签索引时使用的内容数量
        /// </summary>
        private int _tagIndexCount = 500;

        /// <summary>
        /// tag列表总数量
        /// </summary>
        private int _tagListCount = 100;

        /// <summary>
        ///  发布记录总数量
        /// </summary>
        private int _tagRecordCount = 50;
        /// <summary>
        /// 标签相关词数量
        /// </summary>
        public int TagRelatedKwCount { get; set; } = 10;
        /// <summary>
        /// 随机标签数量
        /// </summary>
        public int TagRandomKwCount { get; set; } = 10;

        /// <summary>
        /// tagview地址
        /// </summary>
        public string TagViewUrl { get; set; } = "tagview.aspx";


        /// <summary>
        /// 是否开启Tag符合标准的数量检查
        /// </summary>
        public bool IsCheckTagScore { get; set; } = true;
        /// <summary>
        /// 检查多少个词汇后停止
        /// </summary>
        public int TagScoreCount { get; set; } = 5;
        /// <summary>
        /// 检查词汇的必须合格的百分比
        /// </summary>
        public int TagScore { get; set; } = 60;


        /// <summary>
        /// 百度AI应用appid
        /// </summary>
        public string BaiduAPP_ID { get; set; } = "";
        /// <summary>
        /// 百度AI应用APIKEY
        /// </summary>
        public string BaiduAPI_KEY { get; set; } = "";
        /// <summary>
        /// 百度AI应用秘钥
        /// </summary>
        public string BaiduSECRET_KEY { get; set; } = "";

        /// <summary>
        /// 一次审核多少条内容
        /// </summary>
        public int AuditCount { get; set; } = 30;

        /// <summary>
        /// 是否允许外部更新索引
        /// </summary>
        private bool _isAllowExtUpdateIndex = false;

        /// <summary>
        /// 外部更新索引安全码
        /// </summary>
        private string _extUpdateIndexSafecode = string.Empty;

        /// <summary>
        /// 禁用词、敏感词连接字符串
        /// </summary>
        private string _searchWordKeyDbConnectionString = string.Empty;

        /// <summary>
        /// 扩展数据库连接字符串
        /// </summary>
        private string _searchExtDataDbConnectionString = string.Empty;

        /// <summary>
        /// 百科数据库类型
        /// </summary>
        private string _relatedTopicDbType = "mysql";
        /// <summary>
        /// 百科数据库连接字符串
        /// </summary>
        private string _relatedTopicDbConnectionString = string.Empty;
        /// <summary>
        /// 百科库的表名
        /// </summary>
        private string _relatedTopicDBTable = string.Empty;
        /// <summary>
        /// 百科IDs字段名
        /// </summary>
        private string _relatedTopicIdField = string.Empty;
        /// <summary>
        /// 百科标题字段名
        /// </summary>
        private string _relatedTopicTitleField = string.Empty;
        /// <summary>
        /// 百科内容字段名
        /// </summary>
        private string _relatedTopicContentField = string.Empty;
        /// <summary>
        /// 每页显示数量
        /// </summary>
        private int _relatedTopicCount = 5;
        /// <summary>
        /// 百科信息模板
        /// </summary>
        private string _relatedTopicTemplate = string.Empty;
        /// <summary>
        /// 百科信息分隔符
        /// </summary>
        private string _relatedTopicSeparator = string.Empty;

        /// <summary>
        /// 执行一次更新索引数量
        /// </summary>
        private int _updateIndexDataCount = 1000;

        /// <summary>
        /// 搜索索引分词方式
        /// </summary>
        private string _indexWordSegmentMode = "short";

        /// <summary>
        /// 搜索结果页的URL
        /// </summary>
        private string _searchPageUrl = "search.aspx";

        /// <summary>
        /// 搜索结果排序
        /// </summary>
        private string _searchResultOrder = string.Empty;

        /// <summary>
        /// 是否显示热搜词汇
        /// </summary>
        private bool _isShowTopWord = false;


        /// <summary>
        /// 登录cookie盐值
        /// </summary>
        public string LoginCookieSalt { get; set; } = "";


        /// <summary>
        /// 标题匹配提高评分值
        /// </summary>
        private int _titleAddBoost;

        /// <summary>
        /// SMTP邮件服务器
        /// </summary>
        private string _smtpServer = string.Empty;

        /// <summary>
        /// 发件人地址
        /// </summary>
        private string _mailFrom = string.Empty;
        /// <summary>
        /// 发件人密码
        /// </summary>
        private string _mailPassword = string.Empty;
        /// <summary>
        /// 首页标题
        /// </summary>
        public string HomeTitle
        {
            // Returns the stored title with no fallback. If a caller set null or an empty string,
            // that value comes back instead of the built-in default.
            get
            {
                return _homeTitle;
            }

            set
            {
                _homeTitle = value;
            }
        }

        /// <summary>
        /// 首页描述
        /// </summary>
        public string HomeDescription
        {
            // The value is stored and returned as given, with no trimming, length cap or HTML
            // encoding applied here.
            get
            {
                return _homeDescription;
            }

            set
            {
                _homeDescription = value;
            }
        }

        /// <summary>
        /// 首页关键词
        /// </summary>
        public string HomeKeyword
        {
            // Keywords are one comma-separated string, not a list. This property neither splits
            // nor de-duplicates them, so repeated entries pass through unchanged.
            get
            {
                return _homeKeyword;
            }

            set
            {
                _homeKeyword = value;
            }
        }

        /// <summary>
        /// 列表页面标题
        /// </summary>
        public string ListTitle
        {
            // The default contains the literal token {searchkw}. This property stores and returns
            // it verbatim and substitutes nothing.
            get
            {
                return _listTitle;
            }

            set
            {
                _listTitle = value;
            }
        }

        /// <summary>
        /// 列表页面描述
        /// </summary>
        public string ListDescription
        {
            // Unlike ListTitle, the default description has no {searchkw} token, so it reads the
            // same for every query unless a caller supplies other text.
            get
            {
                return _listDescription;
            }

            set
            {
                _listDescription = value;
            }
        }

        /// <summary>
        /// 列表页面关键词
        /// </summary>
        public string ListKeyword
        {
            // Starts as the same comma-separated string as HomeKeyword, but the two fields are
            // independent, so changing one leaves the other as it was.
            get
            {
                return _listKeyword;
            }

            set
            {
                _listKeyword = value;
            }
        }

        /// <summary>
        /// 默认站点
        /// </summary>
        public string DefaultSite
        {
            // Defaults to the string "ALL". Any string, null included, is stored as is, with no
            // check that it names a real site.
            get
            {
                return _defaultSite;
            }

            set
            {
                _defaultSite = value;
            }
        }

        /// <summary>
        /// 是否模糊搜索
        /// </summary>
        public bool IsFuzzy
        {
            // One of the few switches that defaults to true, so a newly created instance has fuzzy
            // search on until a caller turns it off.
            get
            {
                return _isFuzzy;
            }

            set
            {
                _isFuzzy = value;
            }
        }

        /// <summary>
        /// 是否自动完成功能
        /// </summary>
        public bool IsAutoCompleteSearchKw
        {
            // Defaults to false, as most of the boolean switches below do, so a fresh instance
            // starts with suggestion features off.
            get
            {
                return _isAutoCompleteSearchKw;
            }

            set
            {
                _isAutoCompleteSearchKw = value;
            }
        }

        /// <summary>
        /// 是否显示相关搜索
        /// </summary>
        public bool IsShowRelateSearchKw
        {
            // Plain flag with default false. Nothing in this class links it to the other keyword
            // switches, so each one has to be set separately.
            get
            {
                return _isShowRelateSearchKw;
            }

            set
            {
                _isShowRelateSearchKw = value;
            }
        }

        /// <summary>
        /// 是否保存搜索历史
        /// </summary>
        public bool IsSaveSearchHistory
        {
            // Defaults to false. Turning it on does not fill SaveSearchHistoryInDomain, which
            // keeps whatever value it already had.
            get
            {
                return _isSaveSearchHistory;
            }

            set
            {
                _isSaveSearchHistory = value;
            }
        }

        /// <summary>
        /// 保存搜索历史的域名
        /// </summary>
        public string SaveSearchHistoryInDomain
        {
            // Defaults to string.Empty rather than null, so reading a fresh instance gives an
            // empty string, not a null reference.
            get
            {
                return _saveSearchHistoryInDomain;
            }

            set
            {
                _saveSearchHistoryInDomain = value;
            }
        }

        /// <summary>
        /// 是否显示最近搜索词
        /// </summary>
        public bool IsShowLatestSearchKeyWord
        {
            // Defaults to false. It is independent of ShowLatestSearchKeyWordCount, which keeps
            // its value of 10 whether or not this flag is on.
            get
            {
                return _isShowLatestSearchKeyWord;
            }

            set
            {
                _isShowLatestSearchKeyWord = value;
            }
        }

        /// <summary>
        /// 显示最近搜索词数量
        /// </summary>
        public int ShowLatestSearchKeyWordCount
        {
            // Defaults to 10. The setter accepts zero or negative numbers without clamping, so
            // callers must bound the value themselves.
            get
            {
                return _showLatestSearchKeyWordCount;
            }

            set
            {
                _showLatestSearchKeyWordCount = value;
            }
        }

        /// <summary>
        /// 用户最近搜索词统计列表
        /// </summary>
        public string LatestSearchKeyWordList
        {
            // Held as one string that defaults to empty, not as a collection. Its item format is
            // whatever callers write into it.
            get
            {
                return _latestSearchKeyWordList;
            }

            set
            {
                _latestSearchKeyWordList = value;
            }
        }
        /// <summary>
        /// 是否显示热搜词汇
        /// </summary>
        public bool IsShowHotSearchKeyWord
        {
            // Defaults to false. IsShowTopWord further down is a separate field, so the two flags
            // can hold different values.
            get
            {
                return _isShowHotSearchKeyWord;
            }

            set
            {
                _isShowHotSearchKeyWord = value;
            }
        }

        /// <summary>
        /// 热搜词列表
        /// </summary>
        public string HotSearchKeyWordList
        {
            // A single string that defaults to empty. Nothing ties its length to
            // ShowHotSearchKeyWordCount, so it may hold more or fewer entries than that count.
            get
            {
                return _hotSearchKeyWordList;
            }

            set
            {
                _hotSearchKeyWordList = value;
            }
        }
        /// <summary>
        /// 列出热门搜索词的数量
        /// </summary>
        public int ShowHotSearchKeyWordCount
        {
            // Defaults to 10, the same as the latest-search count, but the two fields are separate
            // and can be set apart.
            get
            {
                return _showHotSearchKeyWordCount;
            }

            set
            {
                _showHotSearchKeyWordCount = value;
            }
        }

        /// <summary>
        /// 是否显示分类图片(老版本功能，不使用)
        /// </summary>
        public bool IsShowPhoto
        {
            get
            {
                return _isShowPhoto;
            }

            set
            {
                _isShowPhoto = value;
            }
        }

        /// <summary>
        /// 开启页面搜索(老版本功能，不使用)
        /// </summary>
        public bool IsSynonym
        {
            get
            {
                return _isSynonym;
            }

            set
            {
                _isSynonym = value;
            }
        }

        /// <summary>
        /// 默认false, 是否开启标签搜索,如果为true， 搜索过滤标签得到的关键词搜索结果与使用db的情况下搜索结果一致; 如果开启, 将使用索引中的tag字段作为搜索条件。
        /// </summary>
        public bool IsSearchTag
        {
            // Direct pass-through to _IsSearchTag with default false. Setting it changes no other
            // setting, including the tag database fields.
            get
            {
                return _IsSearchTag;
            }

            set
            {
                _IsSearchTag = value;
            }
        }

        /// <summary>
        /// 是否显示内容图片
        /// </summary>
        public bool IsShowContentPics
        {
            // Defaults to false and is stored apart from ShowContentPicCount, whose default of 6
            // is not affected by this flag.
            get
            {
                return _IsShowContentPics;
            }

            set
            {
                _IsShowContentPics = value;
            }
        }

        /// <summary>
        /// 显示内容图片数量
        /// </summary>
        public int ShowContentPicCount
        {
            // Defaults to 6. Any int is accepted, so a value of 0 or below is stored unchanged.
            get
            {
                return _ShowContentPicCount;
            }

            set
            {
                _ShowContentPicCount = value;
            }
        }

        /// <summary>
        /// 搜索结果页是否显示站点
        /// </summary>
        public bool IsShowCateInSearchResult
        {
            // Default false. A stored flag that has no side effect on the other display settings.
            get
            {
                return _IsShowCateInSearchResult;
            }

            set
            {
                _IsShowCateInSearchResult = value;
            }
        }

        /// <summary>
        /// 是否开启保留字过滤
        /// </summary>
        public bool IsUseSearchWord
        {
            // Default false. This flag, IsSafeFilter and IsFilterword are three separate fields,
            // so enabling one leaves the other two as they were.
            get
            {
                return _IsUseSearchWord;
            }

            set
            {
                _IsUseSearchWord = value;
            }
        }

        /// <summary>
        /// 是否批量过滤保留字
        /// </summary>
        public bool IsSafeFilter
        {
            // Default false. Its setter writes only _IsSafeFilter and does not touch the
            // reserved-word or forbidden-word flags.
            get
            {
                return _IsSafeFilter;
            }

            set
            {
                _IsSafeFilter = value;
            }
        }

        /// <summary>
        /// 是否开启禁止词过滤
        /// </summary>
        public bool IsFilterword
        {
            // Default false. The forbidden words are kept in the FilterWords auto-property, which
            // starts as an empty string, and the mode is kept in FilterwordMode.
            get
            {
                return _IsFilterword;
            }

            set
            {
                _IsFilterword = value;
            }
        }

        /// <summary>
        /// 禁词过滤模式
        /// </summary>
        public string FilterwordMode
        {
            // Defaults to "removekw". The setter accepts any string, so an unrecognised mode name
            // is stored without complaint.
            get
            {
                return _filterwordmode;
            }

            set
            {
                _filterwordmode = value;
            }
        }

        /// <summary>
        /// 是否使用手机站
        /// </summary>
        public bool IsMobileVersion
        {
            get
            {
                return _isMobileVersion;
            }

            set
            {
                _isMobileVersion = value;
            }
        }

        /// <summary>
        /// 是否使用Urlrewrite重写
        /// </summary>
        public bool IsUrlrewrite
        {
            // Default false. UrlRewriteRule is set separately, so turning this on does not supply
            // a rule.
            get
            {
                return _isUrlrewrite;
            }

            set
            {
                _isUrlrewrite = value;
            }
        }

        /// <summary>
        /// Url重写规则
        /// </summary>
        public string UrlRewriteRule
        {
            // Stored as one opaque string that defaults to empty. This class does not parse or
            // validate any pattern syntax.
            get
            {
                return _urlRewriteRule;
            }

            set
            {
                _urlRewriteRule = value;
            }
        }

        /// <summary>
        /// 是否自动更新索引
        /// </summary>
        public bool IsAutoUpdateIndex
        {
            get
            {
                return false;
            }

            set
            {
                _isAutoUpdateIndex = value;
            }
        }

        /// <summary>
        /// 是否记录搜索错误信息
        /// </summary>
        public bool IsSaveErrorInfo
        {
            // Default false. A plain flag with no link to the mail settings at the end of the
            // class.
            get
            {
                return _isSaveErrorInfo;
            }

            set
            {
                _isSaveErrorInfo = value;
            }
        }

        /// <summary>
        /// 首页logo
        /// </summary>
        public string HomeLogo
        {
            // The default is a site-relative path that begins with a slash. The property stores
            // whatever path or URL is given without checking that it exists.
            get
            {
                return _homeLogo;
            }

            set
            {
                _homeLogo = value;
            }
        }

        /// <summary>
        /// 列表页面logo
        /// </summary>
        public string ListLogo
        {
            // Also a slash-rooted relative path by default. It is independent of HomeLogo, so the
            // two pages can show different images.
            get
            {
                return _listLogo;
            }

            set
            {
                _listLogo = value;
            }
        }

        /// <summary>
        /// 版权信息
        /// </summary>
        public string CopyRight
        {
            // Stored and returned verbatim. MCopyRight is a separate field, so changing this value
            // does not change the mobile text.
            get
            {
                return _copyright;
            }

            set
            {
                _copyright = value;
            }
        }

        /// <summary>
        /// 索引内容最大长度
        /// </summary>
        public int IndexContentMaxLength
        {
            // Defaults to 2000. The setter does no range check, so 0 or a negative number is kept
            // as is, and any caller that truncates content by this value must guard against that.
            get
            {
                return _indexContentMaxLength;
            }

            set
            {
                _indexContentMaxLength = value;
            }
        }

        /// <summary>
        /// 搜索结果标题截取长度
        /// </summary>
        public int SearchResultTitleLength
        {
            // Defaults to 90, the same as the summary length, but stored separately. For example,
            // setting this to 60 leaves SearchResultSummaryLength at 90.
            get
            {
                return _searchResultTitleLength;
            }

            set
            {
                _searchResultTitleLength = value;
            }
        }

        /// <summary>
        /// 搜索结果摘要截取长度
        /// </summary>
        public int SearchResultSummaryLength
        {
            // Default 90. It accepts any int, including values larger than IndexContentMaxLength,
            // and nothing here compares the two.
            get
            {
                return _searchResultSummaryLength;
            }

            set
            {
                _searchResultSummaryLength = value;
            }
        }

        /// <summary>
        /// 搜索结果一页显示数量
        /// </summary>
        public int SearchResultPageSize
        {
            // Defaults to 10 results per page. Zero is accepted, so code that divides a hit total
            // by this value must guard against it. With 95 hits and the default, ten pages are
            // needed, the last one holding 5.
            get
            {
                return _searchResultPageSize;
            }

            set
            {
                _searchResultPageSize = value;
            }
        }

        /// <summary>
        /// 序列号
        /// </summary>
        public string Licence
        {
            // Defaults to an empty string. The property only stores the text and performs no
            // format or validity check on it.
            get
            {
                return _licence;
            }

            set
            {
                _licence = value;
            }
        }

        /// <summary>
        /// 搜索结果页广告
        /// </summary>
        public string SearchResultAd
        {
            // Holds advertising markup as a string that defaults to empty. No HTML encoding or
            // sanitising happens here.
            get
            {
                return _searchResultAd;
            }

            set
            {
                _searchResultAd = value;
            }
        }

        /// <summary>
        /// 搜索首页广告
        /// </summary>
        public string SearchHomeAd
        {
            // Defaults to empty. It is separate from SearchResultAd and from the mobile ad fields,
            // so each page can carry different content.
            get
            {
                return _searchHomeAd;
            }

            set
            {
                _searchHomeAd = value;
            }
        }

        /// <summary>
        /// 移动版搜索首页广告
        /// </summary>
        public string MSearchHomeAd
        {
            // Mobile counterpart of SearchHomeAd, defaulting to empty. Setting the desktop ad does
            // not copy into it.
            get
            {
                return _msearchHomeAd;
            }

            set
            {
                _msearchHomeAd = value;
            }
        }

        /// <summary>
        /// 移动版搜索结果页广告
        /// </summary>
        public string MSearchResultAd
        {
            // Defaults to an empty string and is independent of SearchResultAd.
            get
            {
                return _msearchResultAd;
            }

            set
            {
                _msearchResultAd = value;
            }
        }

        /// <summary>
        /// 移动版搜索首页logo
        /// </summary>
        public string MHomeLogo
        {
            // Defaults to the same path as MListLogo, but each has its own field, so changing one
            // does not move the other.
            get
            {
                return _mhomeLogo;
            }

            set
            {
                _mhomeLogo = value;
            }
        }

        /// <summary>
        /// 移动版搜索结果页面logo
        /// </summary>
        public string MListLogo
        {
            // Shares its default path with MHomeLogo. The value is stored without any check.
            get
            {
                return _mlistLogo;
            }

            set
            {
                _mlistLogo = value;
            }
        }

        /// <summary>
        /// 移动版版权信息
        /// </summary>
        public string MCopyRight
        {
            get
            {
                return _mcopyright;
            }

            set
            {
                _mcopyright = value;
            }
        }

        /// <summary>
        /// 移动版首页标题
        /// </summary>
        public string MHomeTitle
        {
            // Independent of HomeTitle. There is no fallback to the desktop title when this value
            // is empty or null.
            get
            {
                return _mhomeTitle;
            }

            set
            {
                _mhomeTitle = value;
            }
        }

        /// <summary>
        /// 移动版搜索结果页面标题
        /// </summary>
        public string MListTitle
        {
            // As in ListTitle, the default holds the literal {searchkw} token, which this property
            // returns unsubstituted.
            get
            {
                return _mlistTitle;
            }

            set
            {
                _mlistTitle = value;
            }
        }





        /// <summary>
        /// 爬虫数据库类型
        /// </summary>
        public string SpiderDbType
        {
            // Defaults to "mysql", the same default as TagDbType and RelatedTopicDbType. The value
            // is a free string, so a misspelt type is stored without error.
            get
            {
                return _spiderDbType;
            }

            set
            {
                _spiderDbType = value;
            }
        }

        /// <summary>
        /// 爬虫数据库连接字符串
        /// </summary>
        public string SpiderDbConnectionString
        {
            // Defaults to an empty string. The property does not open, parse or test the
            // connection.
            get
            {
                return _spiderDbConnectionString;
            }

            set
            {
                _spiderDbConnectionString = value;
            }
        }

        /// <summary>
        /// Tag库连接字符串
        /// </summary>
        public string TagDbConnectionString
        {
            // Empty by default and kept apart from SpiderDbConnectionString, so the tag store may
            // point at a different database.
            get
            {
                return _tagDbConnectionString;
            }

            set
            {
                _tagDbConnectionString = value;
            }
        }

        /// <summary>
        /// tag库类型
        /// </summary>
        public string TagDbType
        {
            // Defaults to "mysql". Nothing here checks that it matches the database named in
            // TagDbConnectionString.
            get
            {
                return _tagDbType;
            }

            set
            {
                _tagDbType = value;
            }
        }

        /// <summary>
        /// 建立标签索引时使用的内容数量
        /// </summary>
        public int TagIndexCount
        {
            // Defaults to 500. It accepts any int, and no relation to TagListCount or
            // TagRecordCount is enforced.
            get
            {
                return _tagIndexCount;
            }

            set
            {
                _tagIndexCount = value;
            }
        }

        /// <summary>
        /// Tag列表数量
        /// </summary>
        public int TagListCount
        {
            // Default 100, stored with no bounds check.
            get
            {
                return _tagListCount;
            }

            set
            {
                _tagListCount = value;
            }
        }

        /// <summary>
        /// 发布记录数量
        /// </summary>
        public int TagRecordCount
        {
            // Default 50. As with the other tag counts, a negative value is stored unchanged.
            get
            {
                return _tagRecordCount;
            }

            set
            {
                _tagRecordCount = value;
            }
        }
        /// <summary>
        /// 是否允许外部更新索引
        /// </summary>
        public bool IsAllowExtUpdateIndex
        {
            // Default false, and stored independently of ExtUpdateIndexSafecode.
            get
            {
                return _isAllowExtUpdateIndex;
            }

            set
            {
                _isAllowExtUpdateIndex = value;
            }
        }


        /// <summary>
        /// 外部更新索引安全码
        /// </summary>
        public string ExtUpdateIndexSafecode
        {
            // Stored and returned as plain text. The property itself compares nothing.
            get
            {
                return _extUpdateIndexSafecode;
            }

            set
            {
                _extUpdateIndexSafecode = value;
            }
        }


        /// <summary>
        /// 禁用词、敏感词连接字符串
        /// </summary>
        public string SearchWordKeyDbConnectionString
        {
            // Defaults to empty and is separate from every other connection string in this class.
            // Unlike the spider, tag and related-topic stores, it has no matching db-type
            // property.
            get
            {
                return _searchWordKeyDbConnectionString;
            }

            set
            {
                _searchWordKeyDbConnectionString = value;
            }
        }

        /// <summary>
        /// 扩展数据库连接字符串
        /// </summary>
        public string SearchExtDataDbConnectionString
        {
            // Defaults to empty. Like the word-list connection string, it has no paired db-type
            // setting in this class.
            get
            {
                return _searchExtDataDbConnectionString;
            }

            set
            {
                _searchExtDataDbConnectionString = value;
            }
        }


        /// <summary>
        /// 相关主题数据库类型
        /// </summary>
        public string RelatedTopicDbType
        {
            // Defaults to "mysql". It belongs to a group with the connection string, table name
            // and three field-name properties below, each set on its own and none checked against
            // the others.
            get
            {
                return _relatedTopicDbType;
            }

            set
            {
                _relatedTopicDbType = value;
            }
        }
        /// <summary>
        /// 相关主题数据库连接字符串
        /// </summary>
        public string RelatedTopicDbConnectionString
        {
            // Defaults to an empty string. No connection is attempted when it is set.
            get
            {
                return _relatedTopicDbConnectionString;
            }

            set
            {
                _relatedTopicDbConnectionString = value;
            }
        }
        /// <summary>
        /// 相关主题的表名
        /// </summary>
        public string RelatedTopicDBTable
        {
            // The table name is a free string that defaults to empty. This class does not check
            // that the table exists.
            get
            {
                return _relatedTopicDBTable;
            }

            set
            {
                _relatedTopicDBTable = value;
            }
        }
        /// <summary>
        /// 相关主题ID字段名
        /// </summary>
        public string RelatedTopicIdField
        {
            // Column name that defaults to empty and is stored exactly as given.
            get
            {
                return _relatedTopicIdField;
            }

            set
            {
                _relatedTopicIdField = value;
            }
        }
        /// <summary>
        /// 相关主题标题字段名
        /// </summary>
        public string RelatedTopicTitleField
        {
            // Defaults to empty. Each of the three field names is set independently of the others.
            get
            {
                return _relatedTopicTitleField;
            }

            set
            {
                _relatedTopicTitleField = value;
            }
        }
        /// <summary>
        /// 相关主题内容字段名
        /// </summary>
        public string RelatedTopicContentField
        {
            // Defaults to empty, like the other field names.
            get
            {
                return _relatedTopicContentField;
            }

            set
            {
                _relatedTopicContentField = value;
            }
        }
        /// <summary>
        /// 主题显示数量
        /// </summary>
        public int RelatedTopicCount
        {
            // Defaults to 5. Any int is stored, including 0.
            get
            {
                return _relatedTopicCount;
            }

            set
            {
                _relatedTopicCount = value;
            }
        }
        /// <summary>
        /// 相关主题显示模板
        /// </summary>
        public string RelatedTopicTemplate
        {
            // Template text that defaults to empty. No placeholder syntax is parsed or checked
            // here.
            get
            {
                return _relatedTopicTemplate;
            }

            set
            {
                _relatedTopicTemplate = value;
            }
        }

        /// <summary>
        /// 相关主题显示分隔符
        /// </summary>
        public string RelatedTopicSeparator
        {
            // Defaults to an empty string, not null.
            get
            {
                return _relatedTopicSeparator;
            }

            set
            {
                _relatedTopicSeparator = value;
            }
        }

        /// <summary>
        /// 执行一次更新索引数量
        /// </summary>
        public int UpdateIndexDataCount
        {
            // Defaults to 1000 per run. For example, 4500 pending records take five runs at that
            // size, the last one handling 500. Zero or negative values are stored without any
            // check.
            get
            {
                return _updateIndexDataCount;
            }

            set
            {
                _updateIndexDataCount = value;
            }
        }

        /// <summary>
        /// 搜索引擎分词方式
        /// </summary>
        public string IndexWordSegmentMode
        {
            // Defaults to "short". Any other string is stored as is, because this class holds no
            // list of allowed modes.
            get
            {
                return _indexWordSegmentMode;
            }

            set
            {
                _indexWordSegmentMode = value;
            }
        }

        /// <summary>
        /// 搜索结果页Url
        /// </summary>
        public string SearchPageUrl
        {
            // Defaults to a relative page name with no leading slash, unlike the logo defaults,
            // which start with one.
            get
            {
                return _searchPageUrl;
            }

            set
            {
                _searchPageUrl = value;
            }
        }

        /// <summary>
        /// 搜索结果排序方式
        /// </summary>
        public string SearchResultOrder
        {
            // Defaults to empty. The order value is an opaque string that this class neither
            // parses nor validates.
            get
            {
                return _searchResultOrder;
            }

            set
            {
                _searchResultOrder = value;
            }
        }
        /// <summary>
        /// 是否显示热搜词汇
        /// </summary>
        public bool IsShowTopWord
        {
            // Default false. It is separate from IsShowHotSearchKeyWord, even though both
            // summaries speak of hot words.
            get
            {
                return _isShowTopWord;
            }

            set
            {
                _isShowTopWord = value;
            }
        }
        /// <summary>
        /// 标题匹配提高评分值
        /// </summary>
        public int TitleAddBoost
        {
            // Its field has no initializer, so a fresh instance returns 0, the int default. Every
            // other numeric setting in this class starts with a non-zero value.
            get
            {
                return _titleAddBoost;
            }

            set
            {
                _titleAddBoost = value;
            }
        }
        /// <summary>
        /// 设置smtp邮件服务器
        /// </summary>
        public string SmtpServer
        {
            // Defaults to empty and holds the server as a string only. This class has no separate
            // port setting.
            get
            {
                return _smtpServer;
            }

            set
            {
                _smtpServer = value;
            }
        }
        /// <summary>
        /// 邮件发送地址
        /// </summary>
        public string MailFrom
        {
            // Sender address that defaults to empty. No format check is made.
            get
            {
                return _mailFrom;
            }

            set
            {
                _mailFrom = value;
            }
        }
        /// <summary>
        /// 设置发送密码
        /// </summary>
        public string MailPassword
        {
            // Stored as plain text in a field, defaults to empty, and is returned unchanged by the
            // getter.
            get
            {
                return _mailPassword;
            }

            set
            {
                _mailPassword = value;
            }
        }
    }
}
