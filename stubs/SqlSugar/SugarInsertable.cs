// Stand-in for the SqlSugar ORM library (not served here). It keeps the SqlSugar names the site
// calls and hands the SQL on to MySql.Data (MySQL/MariaDB) or System.Data.SqlClient (SQL Server).
using System.Collections.Generic;
using System.Linq;

namespace SqlSugar
{
    /// <summary>
    /// INSERT of one entity.
    /// </summary>
    public class SugarInsertable<T> where T : class, new()
    {
        private readonly SqlSugarAdo ado;
        private readonly SqlDialect dialect;
        private readonly T insertObj;

        internal SugarInsertable(SqlSugarAdo ado, SqlDialect dialect, T insertObj)
        {
            this.ado = ado;
            this.dialect = dialect;
            this.insertObj = insertObj;
        }

        /// <summary>
        /// Runs the INSERT and returns the number of rows added.
        /// </summary>
        public int ExecuteCommand()
        {
            EntityInfo entity = EntityInfo.Get(typeof(T));
            SqlParamList parameters = new SqlParamList();
            List<string> columns = new List<string>();
            List<string> values = new List<string>();
            foreach (EntityColumn column in entity.Columns.Where(c => !c.IsIdentity))
            {
                columns.Add(dialect.Quote(column.ColumnName));
                values.Add(parameters.Add(column.Property.GetValue(insertObj, null)));
            }
            string sql = "INSERT INTO " + dialect.Quote(entity.TableName)
                + " (" + string.Join(",", columns) + ") VALUES (" + string.Join(",", values) + ")";
            return ado.ExecuteCommand(sql, parameters.Items);
        }
    }
}
