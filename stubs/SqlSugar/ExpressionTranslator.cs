// Stand-in for the SqlSugar ORM library (not served here). It keeps the SqlSugar names the site
// calls and hands the SQL on to MySql.Data (MySQL/MariaDB) or System.Data.SqlClient (SQL Server).
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace SqlSugar
{
    /// <summary>
    /// Turns the condition lambdas the site writes, <c>x =&gt; x.Column == value</c>, into SQL.
    /// The value (a constant or a captured variable) goes in as a parameter.
    /// </summary>
    internal static class ExpressionTranslator
    {
        public static string Translate(LambdaExpression lambda, EntityInfo entity, SqlDialect dialect, SqlParamList parameters)
        {
            Expression body = StripConvert(lambda.Body);
            if (body.NodeType != ExpressionType.Equal)
            {
                throw new NotSupportedException("Only conditions of the form x => x.Column == value are supported: " + lambda);
            }
            BinaryExpression equal = (BinaryExpression)body;
            MemberExpression member = StripConvert(equal.Left) as MemberExpression;
            if (member == null || !(member.Expression is ParameterExpression))
            {
                throw new NotSupportedException("The left side must be a property of the lambda parameter: " + lambda);
            }
            EntityColumn column = entity.FindByProperty(member.Member.Name);
            if (column == null)
            {
                throw new NotSupportedException("Property " + member.Member.Name + " is not a mapped column of " + entity.TableName + ".");
            }
            object value = Evaluate(equal.Right);
            if (value == null)
            {
                return dialect.Quote(column.ColumnName) + " IS NULL";
            }
            return dialect.Quote(column.ColumnName) + " = " + parameters.Add(value);
        }

        private static Expression StripConvert(Expression expression)
        {
            while (expression.NodeType == ExpressionType.Convert || expression.NodeType == ExpressionType.ConvertChecked)
            {
                expression = ((UnaryExpression)expression).Operand;
            }
            return expression;
        }

        /// <summary>
        /// Works out the value of a constant or of a (chain of) captured field/property reads;
        /// anything else is compiled and run.
        /// </summary>
        private static object Evaluate(Expression expression)
        {
            ConstantExpression constant = expression as ConstantExpression;
            if (constant != null)
            {
                return constant.Value;
            }
            MemberExpression member = expression as MemberExpression;
            if (member != null)
            {
                object target = member.Expression == null ? null : Evaluate(member.Expression);
                FieldInfo field = member.Member as FieldInfo;
                if (field != null)
                {
                    return field.GetValue(target);
                }
                PropertyInfo property = member.Member as PropertyInfo;
                if (property != null)
                {
                    return property.GetValue(target, null);
                }
            }
            return Expression.Lambda(expression).Compile().DynamicInvoke();
        }
    }
}
