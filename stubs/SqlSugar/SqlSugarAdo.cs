// Stand-in for the SqlSugar ORM library (not served here). It keeps the SqlSugar names the site
// calls and hands the SQL on to MySql.Data (MySQL/MariaDB) or System.Data.SqlClient (SQL Server).
using System.Collections.Generic;
using System.Data.Common;

namespace SqlSugar
{
    /// <summary>
    /// Runs SQL on the client's database. Every call opens a connection and closes it again.
    /// </summary>
    public class SqlSugarAdo
    {
        private readonly ConnectionConfig config;
        private readonly SqlDialect dialect;

        internal SqlSugarAdo(ConnectionConfig config, SqlDialect dialect)
        {
            this.config = config;
            this.dialect = dialect;
        }

        /// <summary>
        /// Runs a statement as it is written and returns the number of rows it changed.
        /// </summary>
        public int ExecuteCommand(string sql)
        {
            return ExecuteCommand(sql, null);
        }

        internal int ExecuteCommand(string sql, IList<SqlParam> parameters)
        {
            using (DbConnection connection = dialect.CreateConnection(config.ConnectionString))
            using (DbCommand command = CreateCommand(connection, sql, parameters))
            {
                connection.Open();
                return command.ExecuteNonQuery();
            }
        }

        internal object ExecuteScalar(string sql, IList<SqlParam> parameters)
        {
            using (DbConnection connection = dialect.CreateConnection(config.ConnectionString))
            using (DbCommand command = CreateCommand(connection, sql, parameters))
            {
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Runs a query and fills one T per row. Result columns without a writable mapped
        /// property are skipped.
        /// </summary>
        internal List<T> Query<T>(string sql, IList<SqlParam> parameters) where T : class, new()
        {
            EntityInfo entity = EntityInfo.Get(typeof(T));
            List<T> list = new List<T>();
            using (DbConnection connection = dialect.CreateConnection(config.ConnectionString))
            using (DbCommand command = CreateCommand(connection, sql, parameters))
            {
                connection.Open();
                using (DbDataReader reader = command.ExecuteReader())
                {
                    EntityColumn[] targets = new EntityColumn[reader.FieldCount];
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        targets[i] = entity.FindWritableByColumn(reader.GetName(i));
                    }
                    while (reader.Read())
                    {
                        T item = new T();
                        for (int i = 0; i < targets.Length; i++)
                        {
                            if (targets[i] != null)
                            {
                                SetColumn(targets[i], item, reader.GetValue(i));
                            }
                        }
                        list.Add(item);
                    }
                }
            }
            return list;
        }

        private static void SetColumn(EntityColumn column, object item, object value)
        {
            column.Property.SetValue(item, EntityInfo.ConvertValue(value, column.Property.PropertyType), null);
        }

        private DbCommand CreateCommand(DbConnection connection, string sql, IList<SqlParam> parameters)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            if (parameters != null)
            {
                foreach (SqlParam param in parameters)
                {
                    command.Parameters.Add(dialect.CreateParameter(param));
                }
            }
            return command;
        }
    }
}
