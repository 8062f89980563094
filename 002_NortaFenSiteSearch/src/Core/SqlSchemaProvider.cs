/*
 * Holds a SQL Server connection string; CheckDBConnect tests it by opening a connection.
 */
using System.Data.SqlClient;

namespace NortaFen.SiteSearch.Core
{
    /// <summary>
    /// SQL Server 数据库结构读取
    /// </summary>
    public class SqlSchemaProvider
    {
        private string _connectionString = string.Empty;

        public SqlSchemaProvider(string connectionString)
        {
            _connectionString = connectionString;
        }

        public bool CheckDBConnect()
        {
            bool b = false;
            SqlConnection conn = new SqlConnection(_connectionString);
            try
            {
                // Any exception from Open yields false; the finally block closes the connection
                // whether or not it opened.
                conn.Open();
                b = true;
            }
            catch
            {
                b = false;
            }
            finally
            {
                conn.Close();
            }
            return b;
        }
    }
}
