/*
 * Reads schema metadata from a MySQL server through INFORMATION_SCHEMA and turns it into
 * TableSchema and ColumnSchema objects. Each instance method uses the connection string given to
 * the constructor. The schema it queries is the Database value that GetDatabaseName parses out of
 * that string. GetTables lists the base tables and calls GetTableColumns for each row while its
 * own reader is still open, so two connections are in use at once. GetDbType maps each column type
 * to a DbType, using the unsigned flag taken from the full column type. The static
 * GetMySqlDatabases needs no instance and takes its own server credentials.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Data;
using System.Collections;
using MySql.Data.MySqlClient;

namespace NortaFen.SiteSearch.Core
{
    public class MySQLSchemaProvider
    {
        private string _connectionString = string.Empty;
        private string _databaseName = string.Empty;

        /// <summary>
        /// Only stores the string; no connection is opened until a method is called.
        /// </summary>
        public MySQLSchemaProvider(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Returns true when a connection opens with the stored string and false when Open throws
        /// for any reason; the exception is swallowed, and the connection is closed either way.
        /// </summary>
        public bool CheckDBConnect()
        {
            bool b = false;
            MySqlConnection conn = new MySqlConnection(_connectionString);
            try
            {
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

        /// <summary>
        /// Connects to the mysql system database with pooling off and returns the names SHOW
        /// DATABASES reports for these credentials, in server order; failures reach the caller.
        /// </summary>
        public static string[] GetMySqlDatabases(string server, string uid, string pwd, string port)
        {
            List<string> list = new List<string>();
            MySqlConnection conn = new MySqlConnection(string.Format("server={0};user id={1}; password={2}; database=mysql; Port={3};pooling=false", server, uid, pwd, port));
            MySqlCommand command = new MySqlCommand("SHOW DATABASES", conn);
            MySqlDataReader reader = null;
            try
            {
                
                conn.Open();
                
                // CloseConnection ties the connection to the reader, so closing the reader in the
                // finally block also closes the connection.
                reader = command.ExecuteReader(CommandBehavior.CloseConnection);
            
                while (reader.Read())
                {
                    list.Add(reader.GetString(0));
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
            return list.ToArray();
        }

        /// <summary>
        /// Case-insensitive match on the Database key: for "server=h;Database = shop;uid=u" the \W*
        /// parts skip the spaces and "=", and "shop" is captured up to the next semicolon. With no
        /// Database key, the whole connection string is returned instead.
        /// </summary>
        public string GetDatabaseName()
        {
            Regex regex = new Regex(@"Database\W*=\W*(?<database>[^;]*)", RegexOptions.IgnoreCase);
            Match m;
            if ((m=regex.Match(_connectionString)).Success)
            {
                return m.Groups["database"].ToString();
            }
            return _connectionString;
        }

        #region Tables

        public TableSchema[] GetTables() 
        {
            ArrayList arr = new ArrayList();
            // The empty OWNER literal gives every TableSchema an empty Owner, ORDER BY 1 sorts by
            // table name, and only base tables pass, so views are left out.
            string sql = "SELECT TABLE_NAME, '' OWNER, CREATE_TIME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = @schema AND TABLE_TYPE = 'BASE TABLE' ORDER BY 1";
            TableSchema ts;
            MySqlConnection conn = new MySqlConnection(_connectionString);
            MySqlCommand command = new MySqlCommand(sql, conn);
            // Filtering on the parsed database name limits an instance to that one database.
            command.Parameters.AddWithValue("@schema", GetDatabaseName());
            MySqlDataReader reader = null;
            try
            {
                
                conn.Open();
                
                reader = command.ExecuteReader(CommandBehavior.CloseConnection);
            
                while (reader.Read())
                {
                    ts = new TableSchema();
                    ts.Name = reader.GetString(0);
                    ts.Owner = reader.GetString(1);
                    // Each table's columns are fetched inside the read loop, opening a second
                    // connection while this reader still holds the first.
                    ts.Columns = GetTableColumns(ts);
                    arr.Add(ts);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
            // An empty schema gives an empty array.
            return (TableSchema[])arr.ToArray(typeof(TableSchema));
        }

        #endregion

        #region Columns

        /// <summary>
        /// Returns the table's columns in ORDINAL_POSITION order with DbType, raw DATA_TYPE as
        /// NativeType, size, precision, scale and nullability; only table.Name is read from the
        /// argument.
        /// </summary>
        public ColumnSchema[] GetTableColumns(TableSchema table) 
        {
            ArrayList arr = new ArrayList();
            // The CASE turns IS_NULLABLE's 'NO' into 0 and anything else into 1 so GetBoolean can
            // read it; COLUMN_TYPE is read only to find the unsigned modifier.
            string sql = "SELECT COLUMN_NAME, DATA_TYPE, CHARACTER_OCTET_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE, CASE IS_NULLABLE WHEN 'NO' THEN 0 ELSE 1 END IS_NULLABLE, COLUMN_TYPE FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_SCHEMA = @schema AND TABLE_NAME = @table ORDER BY ORDINAL_POSITION";
            ColumnSchema column;
            MySqlConnection conn = new MySqlConnection(_connectionString);
            MySqlCommand command = new MySqlCommand(sql, conn);
            command.Parameters.AddWithValue("@schema", GetDatabaseName());
            command.Parameters.AddWithValue("@table", table.Name);
            MySqlDataReader reader = null;
            try
            {
                
                conn.Open();
                
                reader = command.ExecuteReader(CommandBehavior.CloseConnection);
            
                while (reader.Read())
                {
                    string colName = reader.GetString(0);
                    string colType = reader.GetString(1);
                    // NULL size, precision or scale, such as a numeric column's missing octet
                    // length, becomes 0.
                    long colSize = !reader.IsDBNull(2) ? reader.GetInt64(2) : 0;
                    // The cast to byte keeps precisions from 0 to 255 unchanged.
                    byte colPrecision = (byte)(!reader.IsDBNull(3) ? reader.GetInt32(3) : 0);
                    int colScale = !reader.IsDBNull(4) ? reader.GetInt32(4) : 0;
                    bool colNullable = !reader.IsDBNull(5) ? reader.GetBoolean(5) : false;
                    string sNativeType = reader.GetString(6);

                    // Octet lengths can pass int range: a LONGTEXT reports 4294967295, which is
                    // clamped to Int32.MaxValue.
                    int ncolSize = colSize < System.Int32.MaxValue ? (int)colSize : System.Int32.MaxValue;
                    // COLUMN_TYPE holds modifiers that DATA_TYPE lacks: "int(10) unsigned" sets
                    // isUnsigned while DATA_TYPE is just "int".
                    bool isUnsigned = sNativeType.IndexOf("unsigned") > -1;

                    DbType ctype = GetDbType(colType, isUnsigned);
                    column = new ColumnSchema();
                    column.Name = colName;
                    column.DataType = ctype;
                    column.NativeType = colType;
                    column.Precision = colPrecision;
                    column.Scale = colScale;
                    column.Size = ncolSize;
                    column.AllowDBNull = colNullable;
                    arr.Add(column);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
            return (ColumnSchema[])arr.ToArray(typeof(ColumnSchema));
        }

        #endregion

        #region dbtype

        /// <summary>
        /// Maps a MySQL DATA_TYPE name, lowercased, to a DbType, choosing the unsigned integer
        /// variants when isUnsigned is set: "int" gives UInt32 with it and Int32 without. Unlisted
        /// names such as longtext, enum or varbinary fall to DbType.Object.
        /// </summary>
        private DbType GetDbType(string type, bool isUnsigned)
        {
            switch (type.ToLower())
            {
                // bit maps to UInt16 whatever its declared width.
                case "bit":
                    return DbType.UInt16;
                case "tinyint":
                    if (!isUnsigned)
                        return DbType.SByte;
                    return DbType.Byte;
                case "smallint":
                    if (!isUnsigned)
                        return DbType.Int16;
                    return DbType.UInt16;
                case "mediumint":
                // mediumint shares the 32-bit mapping with int.
                case "int":
                    if (!isUnsigned)
                        return DbType.Int32;
                    return DbType.UInt32;
                case "bigint":
                    if (!isUnsigned)
                        return DbType.Int64;
                    return DbType.UInt64;
                case "float":
                    return DbType.Single;
                case "double":
                    return DbType.Double;
                case "decimal":
                    return DbType.Decimal;
                case "date":
                    return DbType.Date;
                case "datetime":
                    return DbType.DateTime;
                // timestamp is treated the same as datetime.
                case "timestamp":
                    return DbType.DateTime;
                case "time":
                    return DbType.Time;
                case "text":
                case "char":
                case "varchar":
                    return DbType.String;
                case "blob":
                    return DbType.Binary;
                default:
                    return DbType.Object;
            }
        }
        #endregion
    }
}
