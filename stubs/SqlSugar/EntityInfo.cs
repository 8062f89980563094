// Stand-in for the SqlSugar ORM library (not served here). It keeps the SqlSugar names the site
// calls and hands the SQL on to MySql.Data (MySQL/MariaDB) or System.Data.SqlClient (SQL Server).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace SqlSugar
{
    /// <summary>
    /// One mapped property of an entity.
    /// </summary>
    internal sealed class EntityColumn
    {
        public PropertyInfo Property { get; set; }

        public string ColumnName { get; set; }

        public bool IsPrimaryKey { get; set; }

        public bool IsIdentity { get; set; }
    }

    /// <summary>
    /// How an entity type maps to its table: read from <see cref="SugarTable"/>,
    /// <see cref="SugarColumn"/> and the public instance properties.
    /// </summary>
    internal sealed class EntityInfo
    {
        private static readonly ConcurrentDictionary<Type, EntityInfo> cache = new ConcurrentDictionary<Type, EntityInfo>();

        private EntityInfo(Type type)
        {
            SugarTable table = (SugarTable)Attribute.GetCustomAttribute(type, typeof(SugarTable));
            TableName = table != null && !string.IsNullOrEmpty(table.TableName) ? table.TableName : type.Name;

            Columns = new List<EntityColumn>();
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length > 0 || property.GetGetMethod() == null)
                {
                    continue;
                }
                SugarColumn column = (SugarColumn)Attribute.GetCustomAttribute(property, typeof(SugarColumn));
                if (column != null && column.IsIgnore)
                {
                    continue;
                }
                Columns.Add(new EntityColumn
                {
                    Property = property,
                    ColumnName = property.Name,
                    IsPrimaryKey = column != null && column.IsPrimaryKey,
                    IsIdentity = column != null && column.IsIdentity
                });
            }
            PrimaryKey = Columns.FirstOrDefault(c => c.IsPrimaryKey);
        }

        public static EntityInfo Get(Type type)
        {
            return cache.GetOrAdd(type, t => new EntityInfo(t));
        }

        public string TableName { get; private set; }

        public List<EntityColumn> Columns { get; private set; }

        /// <summary>
        /// The primary key column, or null when none is marked.
        /// </summary>
        public EntityColumn PrimaryKey { get; private set; }

        public EntityColumn GetPrimaryKeyOrThrow()
        {
            if (PrimaryKey == null)
            {
                throw new InvalidOperationException("Table " + TableName + " has no property marked [SugarColumn(IsPrimaryKey = true)].");
            }
            return PrimaryKey;
        }

        /// <summary>
        /// The column of a property, or null when the property is not mapped.
        /// </summary>
        public EntityColumn FindByProperty(string propertyName)
        {
            return Columns.FirstOrDefault(c => c.Property.Name == propertyName);
        }

        /// <summary>
        /// The writable column a result column fills, matched case-insensitively, or null.
        /// </summary>
        public EntityColumn FindWritableByColumn(string columnName)
        {
            return Columns.FirstOrDefault(c => c.Property.CanWrite && string.Equals(c.ColumnName, columnName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Turns a database value into the property type. DBNull and null give the type's default.
        /// </summary>
        public static object ConvertValue(object value, Type type)
        {
            if (value == null || value is DBNull)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
            {
                return value;
            }
            if (target.IsEnum)
            {
                return Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture));
            }
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }
    }
}
