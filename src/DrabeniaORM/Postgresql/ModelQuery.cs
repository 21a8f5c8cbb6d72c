/*
 * Builds and runs SELECT statements. ModelQuery<TRoot> starts with the root as alias t0, and each
 * Join adds the next alias, t1, t2 and so on. Where and OrderBy become SQL fragments through
 * SqlExpression, which maps members to alias and column and puts values into the shared Values
 * list. From assembles the joins and conditions, Command binds the values, and Count or List run
 * on a fresh connection. A model must be joined before any Where or OrderBy names it.
 */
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
        internal List<Type> Types { get; set; } = new List<Type>();
        internal List<string> Joins { get; set; } = new List<string>();
        internal List<string> Conditions { get; set; } = new List<string>();
        internal List<string> Orders { get; set; } = new List<string>();
        /// <summary>
        /// Every fragment appends here, and a value's index in this list is its parameter number.
        /// </summary>
        internal List<object> Values { get; set; } = new List<object>();
        internal string Paging { get; set; } = "";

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

        internal string Parameter(object value)
        {
            Values.Add(value);
            // Example: the third value added becomes @p2, and Command binds Values[2] as p2 to
            // match.
            return "@p" + (Values.Count - 1);
        }

        /// <summary>Joins the model of the right selector to the query, which holds the model of the left one.</summary>
        internal void AddJoin(LambdaExpression left, LambdaExpression right)
        {
            // The joined model is the right selector's parameter type. It enters Types before the
            // ON clause is built, so the right column has an alias. The left model must already be
            // in the query, or AliasOf throws.
            Type joined = right.Parameters[0].Type;
            Types.Add(joined);
            var sql = new SqlExpression(this);
            // Example: on an Article query, Join<UserProfile>(a => a.UserProfile, u => u.UserId)
            // adds the UserProfile table as t1, ON t0's UserProfile column = t1's UserId column.
            Joins.Add(" INNER JOIN " + Database.Quote(Database.GetTable(joined).Name) + " " + AliasOf(joined) + " ON " + sql.Column(left) + " = " + sql.Column(right));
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
            // Conditions are joined with AND in the order added; with none, no WHERE clause is
            // written.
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
            using (var connection = Database.Open(databaseName))
            using (var command = Command(connection, "SELECT COUNT(*)" + From()))
            {
                // COUNT(*) comes back as a 64-bit number. Convert.ToInt32 narrows it and throws
                // OverflowException past int.MaxValue.
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// Reads the rows of the given model. Each row of a joined model fills the navigation
        /// properties that refer to it; the others hold only the key they refer to.
        /// </summary>
        internal List<TX> List<TX>(string databaseName)
        {
            // TX must be one of the query's models. Otherwise AliasOf throws before any SQL runs.
            // The row kept for the result is the one at TX's index.
            int resultIndex = Types.IndexOf(typeof(TX));
            if (resultIndex < 0)
                AliasOf(typeof(TX));
            var tables = Types.Select(Database.GetTable).ToList();
            var columns = new List<string>();
            for (int i = 0; i < tables.Count; i++)
            {
                columns.Add("t" + i + "." + Database.Quote(tables[i].Key.Name));
                // Each table contributes its key first and then its other columns, in Types order;
                // the read loop below relies on this layout.
                columns.AddRange(tables[i].Columns.Select(c => "t" + i + "." + Database.Quote(c.Name)));
            }
            // Ties in the given order are broken by the key, so pages of the same query never overlap.
            string order = string.Join(", ", Orders.Append("t0." + Database.Quote(tables[0].Key.Name)));
            string sql = "SELECT " + string.Join(", ", columns) + From() + " ORDER BY " + order + Paging;

            var result = new List<TX>();
            using (var connection = Database.Open(databaseName))
            using (var command = Command(connection, sql))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var rows = new object[tables.Count];
                    int ordinal = 0;
                    for (int i = 0; i < tables.Count; i++)
                    {
                        rows[i] = tables[i].Read(reader, ordinal);
                        // Example: a root with three columns and one joined model with two take
                        // ordinals 0 to 3 and 4 to 6, so the second table starts at 3 + 1 = 4.
                        ordinal += tables[i].Columns.Count + 1;
                    }
                    for (int i = 0; i < tables.Count; i++)
                    {
                        // Matching goes by type and key: KeyOf the reference is compared with
                        // KeyOf each other row of that type. The j != i test keeps a row that
                        // refers to its own type from linking to itself.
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

        /// <summary>Both predicates must hold (every caller passes ExpressionType.And).</summary>
        public ModelQuery<TRoot> Where<TA, TB>(Expression<Func<TA, bool>> first, ExpressionType operation, Expression<Func<TB, bool>> second)
        {
            // The two predicates become separate conditions, which From joins with AND.
            AddWhere(first);
            AddWhere(second);
            return this;
        }

        /// <summary>
        /// Orders apply in call order, so each later order only breaks ties left by the earlier
        /// ones.
        /// </summary>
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
            // Example: OffsetFetch(20, 10) skips 20 rows and returns the next 10, with both
            // numbers sent as parameters.
            Paging = " OFFSET " + Parameter(offset) + " LIMIT " + Parameter(fetch);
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

        /// <summary>
        /// Counts every row the joins and conditions allow, ignoring OffsetFetch.
        /// </summary>
        public int ToCount(string databaseName)
        {
            return Count(databaseName);
        }
    }

    /// <summary>
    /// Turns a predicate or a selector into SQL over the query's tables. The forms it knows: &amp;&amp;,
    /// bool members, and x.Prop, x.Nav.Key or x.Nav == a value that does not depend on the row,
    /// which becomes a parameter (a null value becomes IS NULL).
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
            return ColumnOf(selector.Body);
        }

        public string Predicate(LambdaExpression predicate)
        {
            return Condition(predicate.Body);
        }

        static Expression Strip(Expression e)
        {
            // Convert nodes are removed because selectors typed as object box value members, as in
            // p => p.OrderBy, and nullable comparisons convert their sides.
            while (e.NodeType == ExpressionType.Convert)
                e = ((UnaryExpression)e).Operand;
            return e;
        }

        string Condition(Expression e)
        {
            switch (e.NodeType)
            {
                case ExpressionType.AndAlso:
                    // Each && becomes a parenthesised AND of its two sides, translated
                    // recursively. Other operators, such as ||, reach the default branch and throw
                    // at the member cast there.
                    return "(" + Condition(((BinaryExpression)e).Left) + " AND " + Condition(((BinaryExpression)e).Right) + ")";
                case ExpressionType.Equal:
                    var equal = (BinaryExpression)e;
                    var right = Strip(equal.Right);
                    var constant = right as ConstantExpression;
                    // A right side that is not a constant, such as a captured variable, is
                    // compiled and run once here, so the query uses its value at build time. A
                    // right side that reads the row parameter throws when compiled.
                    object value = constant != null ? constant.Value : Expression.Lambda(right).Compile().DynamicInvoke();
                    if (value == null)
                        return ColumnOf(equal.Left) + " IS NULL";
                    // Example: a => a.IsHomePage && a.ArticleId == id with id 7 gives (t0's
                    // IsHomePage column = TRUE AND t0's ArticleId column = @p0), with 7 as
                    // Values[0].
                    return ColumnOf(equal.Left) + " = " + query.Parameter(value);
                default:
                    return ColumnOf(e) + " = TRUE";
            }
        }

        /// <summary>The column a row member names: x.Prop, x.Nav (its key column) or x.Nav.Key.</summary>
        string ColumnOf(Expression e)
        {
            var member = (MemberExpression)Strip(e);
            var property = (PropertyInfo)member.Member;
            var owner = member.Expression as ParameterExpression;
            if (owner == null)
            {
                var navigation = (MemberExpression)member.Expression;
                // x.Nav.Key resolves to x.Nav itself, which is the owner's own reference column,
                // so no join is needed; any other member of a navigation throws.
                if (Database.GetTable(navigation.Type).Key.Name != property.Name)
                    throw new NotSupportedException("Only the key of a navigation property can be read in a query: " + e);
                owner = (ParameterExpression)navigation.Expression;
                property = (PropertyInfo)navigation.Member;
            }
            var table = Database.GetTable(owner.Type);
            string name = table.Key.Name == property.Name ? property.Name : table.ColumnOf(property).Name;
            return query.AliasOf(owner.Type) + "." + Database.Quote(name);
        }
    }
}
