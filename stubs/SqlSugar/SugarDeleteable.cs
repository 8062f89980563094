// Stand-in for the SqlSugar ORM library (not served here). It keeps the SqlSugar names the site
// calls and hands the SQL on to MySql.Data (MySQL/MariaDB) or System.Data.SqlClient (SQL Server).
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace SqlSugar
{
    /// <summary>
    /// DELETE of the rows that match the conditions given by Where.
    /// </summary>
    public class SugarDeleteable<T> where T : class, new()
    {
        private readonly SqlSugarAdo ado;
        private readonly SqlDialect dialect;
        private readonly EntityInfo entity = EntityInfo.Get(typeof(T));
        private readonly SqlParamList parameters = new SqlParamList();
        private readonly List<string> conditions = new List<string>();

        internal SugarDeleteable(SqlSugarAdo ado, SqlDialect dialect)
        {
            this.ado = ado;
            this.dialect = dialect;
        }

        /// <summary>
        /// Adds a condition of the form x => x.Column == value.
        /// </summary>
        public SugarDeleteable<T> Where(Expression<Func<T, bool>> expression)
        {
            conditions.Add(ExpressionTranslator.Translate(expression, entity, dialect, parameters));
            return this;
        }

        /// <summary>
        /// Runs the DELETE and returns the number of rows removed. Without a condition nothing is
        /// deleted, rather than the whole table.
        /// </summary>
        public int ExecuteCommand()
        {
            if (conditions.Count == 0)
            {
                return 0;
            }
            string sql = "DELETE FROM " + dialect.Quote(entity.TableName) + " WHERE " + string.Join(" AND ", conditions);
            return ado.ExecuteCommand(sql, parameters.Items);
        }
    }
}
