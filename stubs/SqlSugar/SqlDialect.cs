// Stand-in for the SqlSugar ORM library (not served here). It keeps the SqlSugar names the site
// calls and hands the SQL on to MySql.Data (MySQL/MariaDB) or System.Data.SqlClient (SQL Server).
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;

namespace SqlSugar
{
    /// <summary>
    /// A value handed to a command as a parameter.
    /// </summary>
    internal sealed class SqlParam
    {
        public SqlParam(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }

    /// <summary>
    /// Collects the parameters of one statement and names them @p0, @p1, ...
    /// </summary>
    internal sealed class SqlParamList
    {
        private readonly List<SqlParam> items = new List<SqlParam>();

        public IList<SqlParam> Items
        {
            get { return items; }
        }

        /// <summary>
        /// Adds a value and returns the name to write into the SQL.
        /// </summary>
        public string Add(object value)
        {
            string name = "@p" + items.Count;
            items.Add(new SqlParam(name, value));
            return name;
        }
    }

    /// <summary>
    /// What differs between MySQL and SQL Server: the ADO.NET provider and identifier quoting.
    /// </summary>
    internal sealed class SqlDialect
    {
        public SqlDialect(DbType dbType)
        {
            DbType = dbType;
        }

        public DbType DbType { get; private set; }

        public bool IsMySql
        {
            get { return DbType == DbType.MySql; }
        }

        /// <summary>
        /// Quotes a table or column name: `name` for MySQL, [name] for SQL Server.
        /// </summary>
        public string Quote(string name)
        {
            if (IsMySql)
            {
                return "`" + name.Replace("`", "``") + "`";
            }
            return "[" + name.Replace("]", "]]") + "]";
        }

        public DbConnection CreateConnection(string connectionString)
        {
            if (IsMySql)
            {
                return new MySqlConnection(connectionString);
            }
            return new SqlConnection(connectionString);
        }

        public DbParameter CreateParameter(SqlParam param)
        {
            object value = param.Value ?? DBNull.Value;
            if (IsMySql)
            {
                return new MySqlParameter(param.Name, value);
            }
            return new SqlParameter(param.Name, value);
        }
    }
}
