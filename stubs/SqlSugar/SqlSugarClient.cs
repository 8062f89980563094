// Stand-in for the SqlSugar ORM library (not served here). It keeps the SqlSugar names the site
// calls and hands the SQL on to MySql.Data (MySQL/MariaDB) or System.Data.SqlClient (SQL Server).
using System;

namespace SqlSugar
{
    /// <summary>
    /// Entry point: builds inserts, updates, deletes and queries for entity classes and runs them
    /// on the configured database.
    /// </summary>
    public class SqlSugarClient
    {
        private readonly SqlDialect dialect;

        public SqlSugarClient(ConnectionConfig config)
        {
            if (config == null)
            {
                throw new ArgumentNullException("config");
            }
            CurrentConnectionConfig = config;
            dialect = new SqlDialect(config.DbType);
            Ado = new SqlSugarAdo(config, dialect);
        }

        /// <summary>
        /// The settings the client was made with.
        /// </summary>
        public ConnectionConfig CurrentConnectionConfig { get; private set; }

        /// <summary>
        /// Runs plain SQL.
        /// </summary>
        public SqlSugarAdo Ado { get; private set; }

        /// <summary>
        /// Inserts one entity; the identity column is left to the database.
        /// </summary>
        public SugarInsertable<T> Insertable<T>(T insertObj) where T : class, new()
        {
            return new SugarInsertable<T>(Ado, dialect, insertObj);
        }

        /// <summary>
        /// Updates one entity's row, found by its primary key.
        /// </summary>
        public SugarUpdateable<T> Updateable<T>(T updateObj) where T : class, new()
        {
            return new SugarUpdateable<T>(Ado, dialect, updateObj);
        }

        /// <summary>
        /// Deletes the rows of T's table that match the conditions given by Where.
        /// </summary>
        public SugarDeleteable<T> Deleteable<T>() where T : class, new()
        {
            return new SugarDeleteable<T>(Ado, dialect);
        }

        /// <summary>
        /// Starts a query on T's table.
        /// </summary>
        public SugarQueryable<T> Queryable<T>() where T : class, new()
        {
            return new SugarQueryable<T>(Ado, dialect);
        }

        /// <summary>
        /// Wraps a whole SELECT written by the caller; its rows are mapped to T.
        /// </summary>
        public SugarSqlQueryable<T> SqlQueryable<T>(string sql) where T : class, new()
        {
            return new SugarSqlQueryable<T>(Ado, sql);
        }
    }
}
