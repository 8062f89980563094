// Stand-in for the SqlSugar ORM library (not served here). It keeps the SqlSugar names the site
// calls and hands the SQL on to MySql.Data (MySQL/MariaDB) or System.Data.SqlClient (SQL Server).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace SqlSugar
{
    /// <summary>
    /// A SELECT on T's table, built up by Where/OrderBy/Take and run by First, Single, InSingle,
    /// ToList or ToPageList.
    /// </summary>
    public class SugarQueryable<T> where T : class, new()
    {
        private readonly SqlSugarAdo ado;
        private readonly SqlDialect dialect;
        private readonly EntityInfo entity = EntityInfo.Get(typeof(T));
        private readonly SqlParamList parameters = new SqlParamList();
        private readonly List<string> conditions = new List<string>();
        private readonly List<string> orderBys = new List<string>();
        private int take;

        internal SugarQueryable(SqlSugarAdo ado, SqlDialect dialect)
        {
            this.ado = ado;
            this.dialect = dialect;
        }

        /// <summary>
        /// Adds a raw SQL condition (ANDed with the others). An empty string adds none.
        /// </summary>
        public SugarQueryable<T> Where(string whereString)
        {
            if (!string.IsNullOrWhiteSpace(whereString))
            {
                conditions.Add("(" + whereString + ")");
            }
            return this;
        }

        /// <summary>
        /// Adds a raw SQL ordering such as "wordid desc".
        /// </summary>
        public SugarQueryable<T> OrderBy(string orderByFields)
        {
            if (!string.IsNullOrWhiteSpace(orderByFields))
            {
                orderBys.Add(orderByFields);
            }
            return this;
        }

        /// <summary>
        /// Keeps only the first num rows.
        /// </summary>
        public SugarQueryable<T> Take(int num)
        {
            take = num;
            return this;
        }

        /// <summary>
        /// The rows of the query.
        /// </summary>
        public List<T> ToList()
        {
            return ado.Query<T>(BuildSelect(take), parameters.Items);
        }

        /// <summary>
        /// The first row of the query, or null when there is none.
        /// </summary>
        public T First()
        {
            return ado.Query<T>(BuildSelect(1), parameters.Items).FirstOrDefault();
        }

        /// <summary>
        /// The one row matching x => x.Column == value, or null when none matches. More than one
        /// match throws.
        /// </summary>
        public T Single(Expression<Func<T, bool>> expression)
        {
            conditions.Add(ExpressionTranslator.Translate(expression, entity, dialect, parameters));
            return SingleOrNull();
        }

        /// <summary>
        /// The row whose primary key is pkValue, or null.
        /// </summary>
        public T InSingle(object pkValue)
        {
            EntityColumn key = entity.GetPrimaryKeyOrThrow();
            conditions.Add(dialect.Quote(key.ColumnName) + " = " + parameters.Add(pkValue));
            return SingleOrNull();
        }

        /// <summary>
        /// One page of the query (pageIndex counts from 1); totalNumber gets the count of all
        /// matching rows.
        /// </summary>
        public List<T> ToPageList(int pageIndex, int pageSize, ref int totalNumber)
        {
            string countSql = "SELECT COUNT(1) FROM " + dialect.Quote(entity.TableName) + BuildWhere();
            totalNumber = Convert.ToInt32(ado.ExecuteScalar(countSql, parameters.Items));

            int skip = (pageIndex - 1) * pageSize;
            string sql;
            if (dialect.IsMySql)
            {
                sql = BuildSelect(0) + " LIMIT " + skip + "," + pageSize;
            }
            else
            {
                string rowIndex = dialect.Quote("SugarRowIndex");
                sql = "SELECT " + ColumnList() + " FROM (SELECT " + ColumnList() + ", ROW_NUMBER() OVER (ORDER BY " + OrderForRowNumber() + ") AS " + rowIndex
                    + " FROM " + dialect.Quote(entity.TableName) + BuildWhere() + ") " + dialect.Quote("SugarPage")
                    + " WHERE " + rowIndex + " BETWEEN " + (skip + 1) + " AND " + (skip + pageSize)
                    + " ORDER BY " + rowIndex;
            }
            return ado.Query<T>(sql, parameters.Items);
        }

        private T SingleOrNull()
        {
            List<T> rows = ado.Query<T>(BuildSelect(2), parameters.Items);
            if (rows.Count > 1)
            {
                throw new InvalidOperationException("Single found more than one row in " + entity.TableName + ".");
            }
            return rows.FirstOrDefault();
        }

        /// <summary>
        /// SELECT with the conditions and ordering; limit 0 means no limit.
        /// </summary>
        private string BuildSelect(int limit)
        {
            string top = !dialect.IsMySql && limit > 0 ? "TOP " + limit + " " : string.Empty;
            string sql = "SELECT " + top + ColumnList() + " FROM " + dialect.Quote(entity.TableName) + BuildWhere();
            if (orderBys.Count > 0)
            {
                sql += " ORDER BY " + string.Join(",", orderBys);
            }
            if (dialect.IsMySql && limit > 0)
            {
                sql += " LIMIT " + limit;
            }
            return sql;
        }

        private string BuildWhere()
        {
            return conditions.Count == 0 ? string.Empty : " WHERE " + string.Join(" AND ", conditions);
        }

        private string ColumnList()
        {
            return string.Join(",", entity.Columns.Select(c => dialect.Quote(c.ColumnName)));
        }

        /// <summary>
        /// ROW_NUMBER needs an ordering: the caller's, else the primary key, else none in
        /// particular.
        /// </summary>
        private string OrderForRowNumber()
        {
            if (orderBys.Count > 0)
            {
                return string.Join(",", orderBys);
            }
            if (entity.PrimaryKey != null)
            {
                return dialect.Quote(entity.PrimaryKey.ColumnName);
            }
            return "(SELECT NULL)";
        }
    }
}
