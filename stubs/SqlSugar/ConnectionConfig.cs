// Stand-in for the SqlSugar ORM library (not served here). It keeps the SqlSugar names the site
// calls and hands the SQL on to MySql.Data (MySQL/MariaDB) or System.Data.SqlClient (SQL Server).
namespace SqlSugar
{
    /// <summary>
    /// The database products the stand-in can talk to.
    /// </summary>
    public enum DbType
    {
        MySql,
        SqlServer
    }

    /// <summary>
    /// Where table keys are read from. Only attributes (<see cref="SugarColumnAttribute"/>) are
    /// supported.
    /// </summary>
    public enum InitKeyType
    {
        Attribute
    }

    /// <summary>
    /// Settings of a <see cref="SqlSugarClient"/>.
    /// </summary>
    public class ConnectionConfig
    {
        /// <summary>
        /// ADO.NET connection string for the chosen <see cref="DbType"/>.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// The database product.
        /// </summary>
        public DbType DbType { get; set; }

        /// <summary>
        /// Kept for the callers. Every command opens its own connection and closes it when done,
        /// which is what the value true asks for.
        /// </summary>
        public bool IsAutoCloseConnection { get; set; }

        /// <summary>
        /// Where keys come from; only <see cref="InitKeyType.Attribute"/> exists.
        /// </summary>
        public InitKeyType InitKeyType { get; set; }
    }
}
