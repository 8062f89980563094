// Stand-in for the SqlSugar ORM library (not served here). It keeps the SqlSugar names the site
// calls and hands the SQL on to MySql.Data (MySQL/MariaDB) or System.Data.SqlClient (SQL Server).
using System.Collections.Generic;

namespace SqlSugar
{
    /// <summary>
    /// A SELECT written by the caller, run as it is.
    /// </summary>
    public class SugarSqlQueryable<T> where T : class, new()
    {
        private readonly SqlSugarAdo ado;
        private readonly string sql;

        internal SugarSqlQueryable(SqlSugarAdo ado, string sql)
        {
            this.ado = ado;
            this.sql = sql;
        }

        /// <summary>
        /// Runs the SELECT and maps every row to a T.
        /// </summary>
        public List<T> ToList()
        {
            return ado.Query<T>(sql, null);
        }
    }
}
