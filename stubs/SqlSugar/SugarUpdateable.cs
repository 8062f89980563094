// Stand-in for the SqlSugar ORM library (not served here). It keeps the SqlSugar names the site
// calls and hands the SQL on to MySql.Data (MySQL/MariaDB) or System.Data.SqlClient (SQL Server).
using System.Collections.Generic;
using System.Linq;

namespace SqlSugar
{
    /// <summary>
    /// UPDATE of one entity's row by its primary key; every other mapped column is written.
    /// </summary>
    public class SugarUpdateable<T> where T : class, new()
    {
        private readonly SqlSugarAdo ado;
        private readonly SqlDialect dialect;
        private readonly T updateObj;

        internal SugarUpdateable(SqlSugarAdo ado, SqlDialect dialect, T updateObj)
        {
            this.ado = ado;
            this.dialect = dialect;
            this.updateObj = updateObj;
        }

        /// <summary>
        /// Runs the UPDATE and returns the number of rows changed.
        /// </summary>
        public int ExecuteCommand()
        {
            EntityInfo entity = EntityInfo.Get(typeof(T));
            EntityColumn key = entity.GetPrimaryKeyOrThrow();
            SqlParamList parameters = new SqlParamList();
            List<string> sets = new List<string>();
            foreach (EntityColumn column in entity.Columns.Where(c => !c.IsPrimaryKey && !c.IsIdentity))
            {
                sets.Add(dialect.Quote(column.ColumnName) + " = " + parameters.Add(column.Property.GetValue(updateObj, null)));
            }
            string sql = "UPDATE " + dialect.Quote(entity.TableName) + " SET " + string.Join(",", sets)
                + " WHERE " + dialect.Quote(key.ColumnName) + " = " + parameters.Add(key.Property.GetValue(updateObj, null));
            return ado.ExecuteCommand(sql, parameters.Items);
        }
    }
}
