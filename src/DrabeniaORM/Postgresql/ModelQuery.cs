using System.Linq.Expressions;
using System.Reflection;
using Npgsql;

namespace DrabeniaORM.Postgresql
{
    /// <summary>
    /// A query over a root model and the models joined to it (inner joins, each model at most once).
    /// Predicates and join conditions become SQL with every value as a parameter.
    /// </summary>
    public class ModelQuery
    {
        internal readonly List<Type> Types = new List<Type>();
        internal readonly List<string> Joins = new List<string>();
        internal readonly List<string> Conditions = new List<string>();
        internal readonly List<string> Orders = new List<string>();
        internal readonly List<object> Values = new List<object>();
        internal int? Offset;
        internal int? Fetch;

        internal ModelQuery(Type root)
        {
            Types.Add(root);
        }

        internal string AliasOf(Type type)
        {
            int index = Types.IndexOf(type);
            if (index < 0)
                throw new InvalidOperationException("The query over " + Types[0].Name + " has not joined " + type.Name + ".");
            return "t" + index;
        }

        internal void AddJoin(LambdaExpression left, LambdaExpression right)
        {
            Type leftType = left.Parameters[0].Type, rightType = right.Parameters[0].Type;
            bool leftKnown = Types.Contains(leftType), rightKnown = Types.Contains(rightType);
            Type joined = !rightKnown ? rightType : !leftKnown ? leftType : null;
            if (joined != null)
                Types.Add(joined);
            var sql = new SqlExpression(this);
            string condition = sql.Column(left) + " = " + sql.Column(right);
            if (joined == null)
                Conditions.Add(condition);
            else
                Joins.Add(" INNER JOIN " + Database.Quote(Database.GetTable(joined).Name) + " " + AliasOf(joined) + " ON " + condition);
        }

        internal void AddWhere(LambdaExpression predicate)
        {
            Conditions.Add(new SqlExpression(this).Predicate(predicate));
        }

        internal void AddOrder(LambdaExpression selector, bool descending)
        {
            Orders.Add(new SqlExpression(this).Column(selector) + (descending ? " DESC" : ""));
        }

        string From()
        {
            return " FROM " + Database.Quote(Database.GetTable(Types[0]).Name) + " t0" + string.Concat(Joins)
                + (Conditions.Count > 0 ? " WHERE " + string.Join(" AND ", Conditions) : "");
        }

        NpgsqlCommand Command(NpgsqlConnection connection, string sql)
        {
            var command = new NpgsqlCommand(sql, connection);
            for (int i = 0; i < Values.Count; i++)
                command.Parameters.AddWithValue("p" + i, Values[i]);
            return command;
        }

        internal int Count(string databaseName)
        {
            using var connection = Database.Open(databaseName);
            using var command = Command(connection, "SELECT COUNT(*)" + From());
            return Convert.ToInt32(command.ExecuteScalar());
        }

        /// <summary>
        /// Reads the rows of the given model. Each row of a joined model fills the navigation
        /// properties that refer to it; the others hold only the key they refer to.
        /// </summary>
        internal List<TX> List<TX>(string databaseName)
        {
            int resultIndex = Types.IndexOf(typeof(TX));
            if (resultIndex < 0)
                AliasOf(typeof(TX));
            var tables = Types.Select(Database.GetTable).ToList();
            var columns = new List<string>();
            for (int i = 0; i < tables.Count; i++)
            {
                columns.Add("t" + i + "." + Database.Quote(tables[i].Key.Name));
                columns.AddRange(tables[i].Columns.Select(c => "t" + i + "." + Database.Quote(c.Name)));
            }
            string order = Orders.Count > 0 ? string.Join(", ", Orders) : "t0." + Database.Quote(tables[0].Key.Name);
            string sql = "SELECT " + string.Join(", ", columns) + From() + " ORDER BY " + order
                + (Offset != null ? " OFFSET " + Offset.Value : "") + (Fetch != null ? " LIMIT " + Fetch.Value : "");

            var result = new List<TX>();
            using var connection = Database.Open(databaseName);
            using var command = Command(connection, sql);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                var rows = new object[tables.Count];
                int ordinal = 0;
                for (int i = 0; i < tables.Count; i++)
                {
                    rows[i] = tables[i].Read(reader, ordinal);
                    ordinal += tables[i].Columns.Count + 1;
                }
                for (int i = 0; i < tables.Count; i++)
                {
                    foreach (var column in tables[i].Columns.Where(c => c.IsNavigation))
                    {
                        object reference = column.Property.GetValue(rows[i]);
                        if (reference == null)
                            continue;
                        int key = Database.GetTable(column.Property.PropertyType).KeyOf(reference);
                        for (int j = 0; j < tables.Count; j++)
                        {
                            if (j != i && tables[j].Type == column.Property.PropertyType && tables[j].KeyOf(rows[j]) == key)
                                column.Property.SetValue(rows[i], rows[j]);
                        }
                    }
                }
                result.Add((TX)rows[resultIndex]);
            }
            return result;
        }
    }

    public class ModelQuery<TRoot> : ModelQuery where TRoot : Model<TRoot>, new()
    {
        public ModelQuery() : base(typeof(TRoot))
        {
        }

        public ModelQuery<TRoot> Join<TJ>(Expression<Func<TRoot, object>> left, Expression<Func<TJ, object>> right)
        {
            AddJoin(left, right);
            return this;
        }

        public ModelQuery<TRoot> Join<TL, TR>(Expression<Func<TL, object>> left, Expression<Func<TR, object>> right)
        {
            AddJoin(left, right);
            return this;
        }

        public ModelQuery<TRoot> Where(Expression<Func<TRoot, bool>> predicate)
        {
            AddWhere(predicate);
            return this;
        }

        public ModelQuery<TRoot> Where<TX>(Expression<Func<TX, bool>> predicate)
        {
            AddWhere(predicate);
            return this;
        }

        public ModelQuery<TRoot> Where<TA, TB>(Expression<Func<TA, bool>> first, ExpressionType operation, Expression<Func<TB, bool>> second)
        {
            var sql = new SqlExpression(this);
            string join = operation == ExpressionType.Or || operation == ExpressionType.OrElse ? " OR " : " AND ";
            Conditions.Add("(" + sql.Predicate(first) + join + sql.Predicate(second) + ")");
            return this;
        }

        public ModelQuery<TRoot> OrderBy(Expression<Func<TRoot, object>> selector)
        {
            AddOrder(selector, false);
            return this;
        }

        public ModelQuery<TRoot> OrderBy<TX>(Expression<Func<TX, object>> selector)
        {
            AddOrder(selector, false);
            return this;
        }

        public ModelQuery<TRoot> OrderByDesc<TX>(Expression<Func<TX, object>> selector)
        {
            AddOrder(selector, true);
            return this;
        }

        public ModelQuery<TRoot> OffsetFetch(int offset, int fetch)
        {
            Offset = offset;
            Fetch = fetch;
            return this;
        }

        public List<TRoot> ToModelList(string databaseName)
        {
            return List<TRoot>(databaseName);
        }

        public List<TX> ToModelList<TX>(string databaseName)
        {
            return List<TX>(databaseName);
        }

        public int ToCount(string databaseName)
        {
            return Count(databaseName);
        }
    }

    /// <summary>
    /// Turns a predicate or a selector into SQL over the query's tables. The forms it knows: ==, !=,
    /// &amp;&amp;, ||, !, comparisons, bool members, x.Nav.Key, x.Nav == null and values that do not
    /// depend on the row, which become parameters (a null value becomes IS NULL).
    /// </summary>
    internal class SqlExpression
    {
        readonly ModelQuery query;

        public SqlExpression(ModelQuery query)
        {
            this.query = query;
        }

        public string Column(LambdaExpression selector)
        {
            return ColumnOf(Strip(selector.Body)) ?? throw new NotSupportedException("Not a column: " + selector);
        }

        public string Predicate(LambdaExpression predicate)
        {
            return Condition(predicate.Body);
        }

        static Expression Strip(Expression e)
        {
            while (e.NodeType == ExpressionType.Convert || e.NodeType == ExpressionType.ConvertChecked || e.NodeType == ExpressionType.Quote)
                e = ((UnaryExpression)e).Operand;
            return e;
        }

        string Condition(Expression e)
        {
            e = Strip(e);
            switch (e.NodeType)
            {
                case ExpressionType.AndAlso:
                case ExpressionType.And:
                    return "(" + Condition(((BinaryExpression)e).Left) + " AND " + Condition(((BinaryExpression)e).Right) + ")";
                case ExpressionType.OrElse:
                case ExpressionType.Or:
                    return "(" + Condition(((BinaryExpression)e).Left) + " OR " + Condition(((BinaryExpression)e).Right) + ")";
                case ExpressionType.Not:
                    return "NOT (" + Condition(((UnaryExpression)e).Operand) + ")";
                case ExpressionType.Equal:
                case ExpressionType.NotEqual:
                case ExpressionType.LessThan:
                case ExpressionType.LessThanOrEqual:
                case ExpressionType.GreaterThan:
                case ExpressionType.GreaterThanOrEqual:
                    return Comparison((BinaryExpression)e);
            }
            string column = ColumnOf(e);
            if (column != null)
                return column + " = TRUE";
            return Value(e) is true ? "TRUE" : "FALSE";
        }

        string Comparison(BinaryExpression e)
        {
            Expression left = Strip(e.Left), right = Strip(e.Right);
            string leftColumn = ColumnOf(left), rightColumn = ColumnOf(right);
            var nodeType = e.NodeType;
            if (leftColumn == null && rightColumn != null)
            {
                (left, right) = (right, left);
                (leftColumn, rightColumn) = (rightColumn, leftColumn);
                nodeType = nodeType switch
                {
                    ExpressionType.LessThan => ExpressionType.GreaterThan,
                    ExpressionType.LessThanOrEqual => ExpressionType.GreaterThanOrEqual,
                    ExpressionType.GreaterThan => ExpressionType.LessThan,
                    ExpressionType.GreaterThanOrEqual => ExpressionType.LessThanOrEqual,
                    _ => nodeType,
                };
            }
            if (leftColumn == null)
                return Value(e) is true ? "TRUE" : "FALSE";
            string op = nodeType switch
            {
                ExpressionType.Equal => " = ",
                ExpressionType.NotEqual => " <> ",
                ExpressionType.LessThan => " < ",
                ExpressionType.LessThanOrEqual => " <= ",
                ExpressionType.GreaterThan => " > ",
                _ => " >= ",
            };
            if (rightColumn != null)
                return leftColumn + op + rightColumn;
            object value = Value(right);
            if (value == null)
                return leftColumn + (nodeType == ExpressionType.NotEqual ? " IS NOT NULL" : " IS NULL");
            if (nodeType == ExpressionType.NotEqual)
                return "(" + leftColumn + " <> " + Parameter(value) + " OR " + leftColumn + " IS NULL)";
            return leftColumn + op + Parameter(value);
        }

        /// <summary>The column a row member names: x.Prop, x.Nav (its key column) or x.Nav.Key; else null.</summary>
        string ColumnOf(Expression e)
        {
            e = Strip(e);
            if (e is not MemberExpression member || member.Member is not PropertyInfo property)
                return null;
            var owner = Strip(member.Expression);
            if (owner is ParameterExpression parameter)
                return ColumnOf(parameter, property, e);
            if (owner is MemberExpression navigation && navigation.Member is PropertyInfo navigationProperty
                && Strip(navigation.Expression) is ParameterExpression navigationOwner && Database.IsModel(navigationProperty.PropertyType))
            {
                if (Database.GetTable(navigationProperty.PropertyType).Key.Name != property.Name)
                    throw new NotSupportedException("Only the key of a navigation property can be read in a query: " + e);
                return ColumnOf(navigationOwner, navigationProperty, e);
            }
            return null;
        }

        string ColumnOf(ParameterExpression parameter, PropertyInfo property, Expression e)
        {
            var table = Database.GetTable(parameter.Type);
            string alias = query.AliasOf(parameter.Type);
            if (table.Key.Name == property.Name)
                return alias + "." + Database.Quote(property.Name);
            var column = table.ColumnOf(property) ?? throw new NotSupportedException("Not a stored column: " + e);
            return alias + "." + Database.Quote(column.Name);
        }

        static object Value(Expression e)
        {
            object value = e is ConstantExpression constant ? constant.Value : Expression.Lambda(e).Compile().DynamicInvoke();
            if (value != null && Database.IsModel(value.GetType()))
                return Database.GetTable(value.GetType()).KeyOf(value);
            if (value is Enum)
                return Convert.ToInt32(value);
            return value;
        }

        string Parameter(object value)
        {
            query.Values.Add(value);
            return "@p" + (query.Values.Count - 1);
        }
    }
}
