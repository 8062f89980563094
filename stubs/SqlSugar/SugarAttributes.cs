// Stand-in for the SqlSugar ORM library (not served here). It keeps the SqlSugar names the site
// calls and hands the SQL on to MySql.Data (MySQL/MariaDB) or System.Data.SqlClient (SQL Server).
using System;

namespace SqlSugar
{
    /// <summary>
    /// Names the table an entity class is stored in. Without it the class name is used.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class SugarTable : Attribute
    {
        public SugarTable(string tableName)
        {
            TableName = tableName;
        }

        /// <summary>
        /// The table name.
        /// </summary>
        public string TableName { get; set; }
    }

    /// <summary>
    /// Marks how a property maps to its column (the column has the property's name).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class SugarColumn : Attribute
    {
        /// <summary>
        /// The column is the primary key; updates and InSingle look rows up by it.
        /// </summary>
        public bool IsPrimaryKey { get; set; }

        /// <summary>
        /// The database fills the column itself (auto increment), so inserts leave it out.
        /// </summary>
        public bool IsIdentity { get; set; }

        /// <summary>
        /// The property has no column and is never read or written.
        /// </summary>
        public bool IsIgnore { get; set; }
    }
}
