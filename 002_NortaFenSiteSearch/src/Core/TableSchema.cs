/*
 * Plain data holders describing a database table and its columns; DataType holds the System.Data
 * DbType while NativeType keeps the database's own type name as text.
 */
using System.Data;

namespace NortaFen.SiteSearch.Core
{
    /// <summary>
    /// 数据表结构
    /// </summary>
    public class TableSchema
    {
        public string Name { get; set; }
        public string Owner { get; set; }
        public ColumnSchema[] Columns { get; set; }
    }

    /// <summary>
    /// 数据列结构
    /// </summary>
    public class ColumnSchema
    {
        public string Name { get; set; }
        public DbType DataType { get; set; }
        public string NativeType { get; set; }
        public byte Precision { get; set; }
        public int Scale { get; set; }
        public int Size { get; set; }
        public bool AllowDBNull { get; set; }
    }
}
