using System.Linq.Expressions;
using Npgsql;

namespace DrabeniaORM.Postgresql
{
    /// <summary>
    /// The base class of every model (class Page : Model&lt;Page&gt;) and the API that reads and
    /// writes its table. Every call names the site's database.
    /// </summary>
    public class Model<T> where T : Model<T>, new()
    {
        public static List<T> Get(string databaseName)
        {
            return new ModelQuery<T>().ToModelList(databaseName);
        }

        public static List<T> Get(string databaseName, Expression<Func<T, bool>> where)
        {
            return new ModelQuery<T>().Where(where).ToModelList(databaseName);
        }

        /// <summary>The row with that key, or null.</summary>
        public static T GetbyId(string databaseName, int id)
        {
            var query = new ModelQuery<T>();
            var key = Database.GetTable(typeof(T)).Key;
            query.Conditions.Add("t0." + Database.Quote(key.Name) + " = @p0");
            query.Values.Add(id);
            return query.ToModelList(databaseName).FirstOrDefault();
        }

        public static int GetCount(string databaseName)
        {
            return new ModelQuery<T>().ToCount(databaseName);
        }

        public static int GetCount(string databaseName, Expression<Func<T, bool>> where)
        {
            return new ModelQuery<T>().Where(where).ToCount(databaseName);
        }

        /// <summary>Starts a query that ends in ToCount.</summary>
        public static ModelQuery<T> GetCount()
        {
            return new ModelQuery<T>();
        }

        public static ModelQuery<T> Join<TJ>(Expression<Func<T, object>> left, Expression<Func<TJ, object>> right)
        {
            return new ModelQuery<T>().Join<TJ>(left, right);
        }

        /// <summary>
        /// Inserts the row when its key is 0 and returns the new key; otherwise updates the row with
        /// that key (inserting it under that key when there is none) and returns the key.
        /// </summary>
        public int Save(string databaseName)
        {
            var table = Database.GetTable(typeof(T));
            int key = table.KeyOf(this);
            string name = Database.Quote(table.Name), keyName = Database.Quote(table.Key.Name);
            string columns = string.Join(", ", table.Columns.Select(c => Database.Quote(c.Name)));
            string values = string.Join(", ", table.Columns.Select((c, i) => "@p" + i));
            using (var connection = Database.Open(databaseName))
            {
                if (key == 0)
                {
                    using (var insert = Command(connection, "INSERT INTO " + name + " (" + columns + ") VALUES (" + values + ") RETURNING " + keyName, table))
                    {
                        key = Convert.ToInt32(insert.ExecuteScalar());
                    }
                    table.Key.SetValue(this, key);
                    return key;
                }
                string sets = string.Join(", ", table.Columns.Select((c, i) => Database.Quote(c.Name) + " = @p" + i));
                using (var update = Command(connection, "UPDATE " + name + " SET " + sets + " WHERE " + keyName + " = @key", table))
                {
                    update.Parameters.AddWithValue("key", key);
                    if (update.ExecuteNonQuery() > 0)
                    {
                        return key;
                    }
                }
                // No row has that key: insert it under that key, and move the key sequence past it.
                using (var insert = Command(connection, "INSERT INTO " + name + " (" + keyName + ", " + columns + ") VALUES (@key, " + values + ")", table))
                {
                    insert.Parameters.AddWithValue("key", key);
                    insert.ExecuteNonQuery();
                }
                using (var sequence = new NpgsqlCommand("SELECT setval(pg_get_serial_sequence(@table, @column), (SELECT MAX(" + keyName + ") FROM " + name + "))", connection))
                {
                    sequence.Parameters.AddWithValue("table", name);
                    sequence.Parameters.AddWithValue("column", table.Key.Name);
                    sequence.ExecuteNonQuery();
                }
                return key;
            }
        }

        /// <summary>Deletes the row with this object's key.</summary>
        public void Delete(string databaseName)
        {
            var table = Database.GetTable(typeof(T));
            using (var connection = Database.Open(databaseName))
            using (var delete = new NpgsqlCommand("DELETE FROM " + Database.Quote(table.Name) + " WHERE " + Database.Quote(table.Key.Name) + " = @key", connection))
            {
                delete.Parameters.AddWithValue("key", table.KeyOf(this));
                delete.ExecuteNonQuery();
            }
        }

        NpgsqlCommand Command(NpgsqlConnection connection, string sql, Table table)
        {
            var command = new NpgsqlCommand(sql, connection);
            for (int i = 0; i < table.Columns.Count; i++)
                command.Parameters.AddWithValue("p" + i, table.ValueOf(table.Columns[i], this));
            return command;
        }
    }
}
