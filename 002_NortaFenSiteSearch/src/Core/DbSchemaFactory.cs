/*
 * Reads table and column metadata from a SQL Server database through its system catalog tables
 * (sysobjects, syscolumns and related tables) and returns it as TableInfo and ColumnInfo objects.
 * The constructor builds one connection string, and every query uses it. Each public call opens
 * and closes its own connection. GetColumns first asks the server for its version, which is cached
 * for the life of the instance, and uses the major version to pick which description table to
 * join. TableInfo and ColumnInfo only hold values; ColumnInfo.DataType turns the stored type name
 * into a SqlDataType value.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
using MySql.Data.MySqlClient;

namespace NortaFen.SiteSearch.Core
{
    /// <summary>
    /// 数据字典类
    /// </summary>
    public class DbSchemaFactory
    {
        /// <summary>
        /// SqlServer连接字符串
        /// </summary>
        private string mssqlconnectionstring = "";

        /// <summary>
        /// 实例化
        /// </summary>
        public DbSchemaFactory(string dbtype, string server, string database, string uid, string pwd)
        {
            // Only a dbtype other than the exact, case-sensitive "mysql" gets a connection string.
            // For "mysql" the field keeps its empty initial value, and the other methods still
            // pass it to SqlConnection.
            if (dbtype != "mysql")
            {
                mssqlconnectionstring = string.Format("Server={0};DataBase={1};Uid={2};Pwd={3}", server, database, uid, pwd);
            }
        }
        /// <summary>
        /// Tries to open a connection with the stored string and returns true when Open succeeds.
        /// Any exception, whether from a bad string, an unreachable server or a failed login, is
        /// caught and reported as false. The connection is closed in finally either way.
        /// </summary>
        public bool DBCheck()
        {
            bool checking = false;
            SqlConnection Con = new SqlConnection(mssqlconnectionstring);

            try
            {
                Con.Open();
                checking = true;
            }
            catch 
            {
                checking = false;
            }
            finally
            {
                Con.Close();
            }
            return checking;
        }
        /// <summary>
        /// 获取Sqlserver数据库版本
        /// </summary>
        private const string SQL_GetSqlServerVersion = "SELECT SERVERPROPERTY('ProductVersion')";
        /// <summary>
        /// Cache for GetSqlServerVersion. Null means the server has not been asked yet; empty means
        /// the query failed or returned no row.
        /// </summary>
        private string _sqlServerVersion;


        /// <summary>
        /// Sqlserver数据库版本
        /// </summary>
        private string GetSqlServerVersion()
        {
           
                if (_sqlServerVersion == null)
                {
                    // The cache is set to empty before the query, so a failure is not retried.
                    // Later calls return the empty string without going back to the server.
                    _sqlServerVersion = string.Empty;
                    try
                    {
                        using (SqlConnection conn = new SqlConnection(mssqlconnectionstring))
                        {
                            SqlCommand cmd = new SqlCommand(SQL_GetSqlServerVersion);
                            cmd.CommandType = CommandType.Text;
                            cmd.Connection = conn;
                            conn.Open();

                            SqlDataReader reader = cmd.ExecuteReader();
                            if (reader.Read())
                            {
                                // ProductVersion comes back as dotted text, for example
                                // 9.00.5000.00, which GetSqlServerMajorVersion then splits.
                                _sqlServerVersion = reader[0].ToString();
                            }

                            conn.Close();
                        }
                    }
                    catch { }


                }

                return _sqlServerVersion;
            
            
        }
        /// <summary>
        /// 获取 SQLServer 主要版本号码
        /// </summary>
        private int _sqlServerMajorVersion;
        /// <summary>
        /// Guards the one-time parse. The major version stays 0 when the version text is unknown.
        /// </summary>
        private bool _sqlServerMajorVersionChecked;

        /// <summary>
        /// 获取Sqlserver大的版本
        /// </summary>
        /// <returns></returns>
        private int GetSqlServerMajorVersion()
        {
           
                if (!_sqlServerMajorVersionChecked)
                {
                    // The flag is set before parsing, so the work runs once per instance. If
                    // int.Parse throws, the exception reaches the caller, and every later call
                    // returns 0.
                    _sqlServerMajorVersionChecked = true;
                    string ver = GetSqlServerVersion();
                    if (ver.Length > 0)
                    {
                        int index = ver.IndexOf('.');
                        if (index > 0)
                        {
                            // Takes the text before the first dot: 9.00.5000.00 gives 9 and
                            // 10.50.1600.1 gives 10. Version text with no dot, or one that starts
                            // with a dot, leaves the value at 0.
                            _sqlServerMajorVersion = int.Parse(ver.Substring(0, index));
                        }
                    }
                }

                return _sqlServerMajorVersion;
           
        }

        /// <summary>
        /// 判断是否是SQL2000数据库
        /// </summary>
        /// <returns>是否为SQL2000数据库</returns>
        private bool IsSQL2000OrNewer()
        {
            // SQL Server 2000 reports major version 8. An unknown version (0) counts as older.
            return GetSqlServerMajorVersion() >= 8;
        }

        /// <summary>
        /// 判断是否是SQL2005数据库
        /// </summary>
        /// <returns>是否为SQL2005数据库</returns>
        private bool IsSQL2005OrNewer()
        {
            // Major version 9 is SQL Server 2005. GetColumns uses this to decide whether to join
            // sys.extended_properties.
            return GetSqlServerMajorVersion() >= 9;
        }

        /// <summary>
        /// 获取某表
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public TableInfo GetTable(string tableName)
        {
            // Looks up one user table (xtype 'U') by exact name, joined to its owner in sysusers,
            // and leaves out dtproperties.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select sysobjects.[name] name,sysusers.name cuser,");
            strSql.Append("sysobjects.xtype type,sysobjects.crdate dates ");
            strSql.Append("from sysobjects,sysusers ");
            strSql.Append("where sysusers.uid=sysobjects.uid ");
            strSql.Append("and sysobjects.xtype='U' ");
            strSql.Append("and  sysobjects.[name]<>'dtproperties' ");
            strSql.Append("and sysobjects.[name]=@tableName ");
            strSql.Append("order by sysobjects.id");

            TableInfo current = null;
            using (SqlConnection Con = new SqlConnection(mssqlconnectionstring))
            {
                SqlCommand Cmd = new SqlCommand(strSql.ToString(), Con);
                Cmd.CommandType = CommandType.Text;
                // A null name is sent as an empty string, because AddWithValue with null would
                // leave the parameter unsupplied.
                Cmd.Parameters.AddWithValue("@tableName", tableName ?? string.Empty);
                Con.Open();
                SqlDataReader myreader = Cmd.ExecuteReader();
                // Only the first row is read. When no table matches, the method returns null
                // rather than an empty TableInfo.
                if (myreader.Read())
                {
                    current = new TableInfo();
                    current.Name = myreader.GetString(0);
                    current.User = myreader.GetString(1);
                    current.Type = myreader.GetString(2);
                    // The creation date is stored as text through ToString, so its format follows
                    // the current culture.
                    current.createdate = myreader.GetValue(3).ToString();
                }
                myreader.Close();
                Con.Close();
            }
            return current;
        }

        /// <summary>
        /// 获取表的数据字段
        /// </summary>
        /// <param name="tableName">表名</param>
        public List<ColumnInfo> GetColumns(string tableName)
        {
            // Builds one row per column of the named table or view, in column order. Each flag
            // column comes back as '√' or an empty string. Scale, default value and description
            // are wrapped in isnull, so the reader below can call GetString on them without null
            // checks.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("colorder=a.colorder,");
            strSql.Append("ColumnName=a.name,");
            strSql.Append("TypeName=b.name, ");
            // syscolumns stores length in bytes, and nchar and nvarchar use two bytes per
            // character. So an nvarchar(50) column, stored as 100, comes back as 50.
            strSql.Append("Length=CASE WHEN b.name='nchar' THEN a.length/2 WHEN b.name='nvarchar' THEN a.length/2 ELSE a.length END,");
            strSql.Append("Preci=COLUMNPROPERTY(a.id,a.name,'PRECISION'), ");
            strSql.Append("Scale=isnull(COLUMNPROPERTY(a.id,a.name,'Scale'),0), ");
            strSql.Append("IsIdentity=case when COLUMNPROPERTY( a.id,a.name,'IsIdentity')=1 then '√'else '' end,");
            // A column is marked as primary key when an index key on it belongs to an index whose
            // name matches a 'PK' constraint object.
            strSql.Append("isPK=case when exists(SELECT 1 FROM sysobjects where xtype='PK' and name in (");
            strSql.Append("SELECT name FROM sysindexes WHERE indid in( ");
            strSql.Append("SELECT indid FROM sysindexkeys WHERE id = a.id AND colid=a.colid ");
            strSql.Append("))) then '√' else '' end, ");
            strSql.Append("cisNull=case when a.isnullable=1 then '√'else '' end, ");
            strSql.Append("defaultVal=isnull(e.text,''), ");
            // Below SQL Server 2000, or when the version is not known, no join below gives g, so the
            // description is left empty.
            strSql.Append(IsSQL2000OrNewer() ? "deText=isnull(g.[value],'') " : "deText='' ");
            strSql.Append("FROM syscolumns a ");
            strSql.Append("left join systypes b on a.xusertype=b.xusertype ");
            // Unlike GetTable, this join accepts views (xtype 'V') as well as user tables.
            strSql.Append("inner join sysobjects d on a.id=d.id  and (d.xtype='U' or d.xtype='V') and  d.name<>'dtproperties' ");
            strSql.Append("left join syscomments e on a.cdefault=e.id ");
            if (IsSQL2005OrNewer())
            {
                // Descriptions are the 'MS_Description' extended properties. From 2005 on they
                // live in sys.extended_properties and in 2000 in sysproperties. The class or type
                // filter, together with minor_id or smallid, ties each entry to one column.
                strSql.Append("left join sys.extended_properties g on g.class=1 and a.id=g.major_id and a.colid=g.minor_id and g.name='MS_Description' ");
            }
            else if (IsSQL2000OrNewer())
            {
                strSql.Append("left join sysproperties g on g.type=4 and a.id=g.id and a.colid=g.smallid and g.name='MS_Description' ");
            }
            strSql.Append("where d.name=@tableName ");	 //如果只查询指定表,加上此条件
            strSql.Append("order by a.id,a.colorder ");


            // Returns an empty list, not null, when the name matches nothing.
            List<ColumnInfo> reval = new List<ColumnInfo>();

            using (SqlConnection Con = new SqlConnection(mssqlconnectionstring))
            {
                SqlCommand Cmd = new SqlCommand(strSql.ToString(), Con);
                Cmd.CommandType = CommandType.Text;
                Cmd.Parameters.AddWithValue("@tableName", tableName ?? string.Empty);
                Con.Open();
                SqlDataReader myreader = Cmd.ExecuteReader();
                while (myreader.Read())
                {
                    ColumnInfo info = new ColumnInfo();
                    // Reader ordinals 0 to 10 follow the order of the SELECT list above, so
                    // reordering either side breaks this mapping.
                    info.OrderId = myreader.GetValue(0).ToString();
                    info.Name = myreader.GetString(1);
                    info.Type = myreader.GetString(2);
                    info.Length = myreader.GetValue(3).ToString();
                    info.Precision = myreader.GetValue(4).ToString();
                    info.Scale = myreader.GetValue(5).ToString();
                    // The '√' compared here must be the same character the SQL emits. Any other
                    // value, including an empty string, reads as false.
                    info.IsIdentity = myreader.GetString(6) == "√" ? true : false;
                    info.IsPK = myreader.GetString(7) == "√" ? true : false;
                    info.IsNull = myreader.GetString(8) == "√" ? true : false;
                    info.DefaultValue = myreader.GetString(9);
                    info.Summary = myreader.GetString(10);
                    reval.Add(info);
                }
                myreader.Close();
                Con.Close();
            }
            return reval;
        }


    }
    /// <summary>
    /// 表信息类
    /// </summary>
    public class TableInfo
    {
        /// <summary>
        /// Each field starts as an empty string rather than null, so a new instance returns empty
        /// text until its properties are set.
        /// </summary>
        private string _name = string.Empty;

        /// <summary>
        /// 表名
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _user = string.Empty;
        /// <summary>
        /// 所属用户
        /// </summary>
        public string User
        {
            get { return _user; }
            set { _user = value; }
        }
        private string _type = string.Empty;
        /// <summary>
        /// 表类型
        /// </summary>
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }


        private string _createdate = string.Empty;
        /// <summary>
        /// 创建时间
        /// </summary>
        public string createdate
        {
            get { return _createdate; }
            set { _createdate = value; }
        }


    }

    /// <summary>
    /// 表的字段信息类
    /// </summary>
    public class ColumnInfo
    {
        /// <summary>
        /// 列排序号
        /// </summary>
        private string _orderId = string.Empty;

        /// <summary>
        /// 列排序号
        /// </summary>
        public string OrderId
        {
            get { return _orderId; }
            set { _orderId = value; }
        }
        /// <summary>
        /// 列名
        /// </summary>
        private string _name = string.Empty;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// 列类型
        /// </summary>
        private string _type = string.Empty;
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }
        /// <summary>
        /// 列类型
        /// </summary>
        public SqlDataType DataType
        {
            get 
            {
                // Maps the exact, lower-case type name read from systypes to SqlDataType. Names
                // not listed here, such as bigint or xml, and any name in a different case fall to
                // None.
                switch (_type)
                {
                    case "bit":
                        return SqlDataType.Bit;
                    case "int":
                        return SqlDataType.Int;
                    case "smallint":
                        return SqlDataType.SmallInt;
                    case "tinyint":
                        return SqlDataType.TinyInt;
                    case "decimal":
                        return SqlDataType.Decimal;
                    case "numeric":
                        return SqlDataType.Numeric;
                    case "money":
                        return SqlDataType.Money;
                    case "smallmoney":
                        return SqlDataType.SmallMoney;
                    case "float":
                        return SqlDataType.Float;
                    case "real":
                        return SqlDataType.Real;
                    case "datetime":
                        return SqlDataType.DateTime;
                    case "smalldatetime":
                        return SqlDataType.SmallDateTime;
                    case "char":
                        return SqlDataType.Char;
                    case "varchar":
                        return SqlDataType.VarChar;
                    case "text":
                        return SqlDataType.Text;
                    case "nchar":
                        return SqlDataType.NChar;
                    case "nvarchar":
                        return SqlDataType.NVarChar;
                    case "ntext":
                        return SqlDataType.NText;
                    case "binary":
                        return SqlDataType.Binary;
                    case "varbinary":
                        return SqlDataType.VarBinary;
                    case "image":
                        return SqlDataType.Image;
                    case "timestamp":
                        return SqlDataType.Timestamp;
                    case "uniqueidentifier":
                        return SqlDataType.UniqueIdentifier;
                    default:
                        return SqlDataType.None;
                }
            
            }
        }



      
        /// <summary>
        /// 长度
        /// </summary>
        private string _length = string.Empty;
        /// <summary>
        /// Length, Precision and Scale hold the query's numbers as text, exactly as ToString
        /// rendered them.
        /// </summary>
        public string Length
        {
            get { return _length; }
            set { _length = value; }
        }
        /// <summary>
        /// 精度
        /// </summary>
        private string _precision = string.Empty;
        public string Precision
        {
            get { return _precision; }
            set { _precision = value; }
        }

        /// <summary>
        /// 小数位数
        /// </summary>
        private string _scale = string.Empty;
        public string Scale
        {
            get { return _scale; }
            set { _scale = value; }
        }

        /// <summary>
        /// 是否是标识列
        /// </summary>
        private bool _isIdentity;
        public bool IsIdentity
        {
            get { return _isIdentity; }
            set { _isIdentity = value; }
        }

        private bool _isPK;
        /// <summary>
        /// 是否是主键
        /// </summary>
        public bool IsPK
        {
            get { return _isPK; }
            set { _isPK = value; }
        }

        private bool _isNull;
        /// <summary>
        /// 是否是允许为空
        /// </summary>
        public bool IsNull
        {
            get { return _isNull; }
            set { _isNull = value; }

        }
        private string _defaultValue = string.Empty;

        /// <summary>
        /// 默认值
        /// </summary>
        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        private string _summary = string.Empty;

        /// <summary>
        /// 字段说明
        /// </summary>
        public string Summary
        {
            get { return _summary; }
            set { _summary = value; }
        }
    }
}
