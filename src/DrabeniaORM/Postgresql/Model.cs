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
            using var connection = Database.Open(databaseName);
            string name = Database.Quote(table.Name), keyName = Database.Quote(table.Key.Name);
            if (key != 0)
            {
                string sets = string.Join(", ", table.Columns.Select((c, i) => Database.Quote(c.Name) + " = @p" + i));
                using var update = Command(connection, "UPDATE " + name + " SET " + sets + " WHERE " + keyName + " = @key", table);
                update.Parameters.AddWithValue("key", key);
                if (table.Columns.Count == 0 || update.ExecuteNonQuery() > 0)
                    return key;
            }
            string columns = string.Join("", table.Columns.Select(c => ", " + Database.Quote(c.Name)));
            string values = string.Join("", table.Columns.Select((c, i) => ", @p" + i));
            using var insert = key == 0
                ? Command(connection, "INSERT INTO " + name + " (" + columns.TrimStart(',', ' ') + ") VALUES (" + values.TrimStart(',', ' ') + ") RETURNING " + keyName, table)
                : Command(connection, "INSERT INTO " + name + " (" + keyName + columns + ") VALUES (@key" + values + ") RETURNING " + keyName, table);
            if (table.Columns.Count == 0)
                insert.CommandText = "INSERT INTO " + name + " DEFAULT VALUES RETURNING " + keyName;
            if (key != 0)
                insert.Parameters.AddWithValue("key", key);
            int newKey = Convert.ToInt32(insert.ExecuteScalar());
            if (key != 0)
            {
                using var sequence = new NpgsqlCommand("SELECT setval(pg_get_serial_sequence(@table, @column), (SELECT MAX(" + keyName + ") FROM " + name + "))", connection);
                sequence.Parameters.AddWithValue("table", name);
                sequence.Parameters.AddWithValue("column", table.Key.Name);
                sequence.ExecuteNonQuery();
            }
            table.Key.SetValue(this, newKey);
            return newKey;
        }

        /// <summary>Deletes the row with this object's key.</summary>
        public void Delete(string databaseName)
        {
            var table = Database.GetTable(typeof(T));
            using var connection = Database.Open(databaseName);
            using var delete = new NpgsqlCommand("DELETE FROM " + Database.Quote(table.Name) + " WHERE " + Database.Quote(table.Key.Name) + " = @key", connection);
            delete.Parameters.AddWithValue("key", table.KeyOf(this));
            delete.ExecuteNonQuery();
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
