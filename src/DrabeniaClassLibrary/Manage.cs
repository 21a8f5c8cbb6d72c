using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary
{
    /// <summary>
    /// Sets up a site's database for the models of this library.
    /// </summary>
    public static class Manage
    {
        /// <summary>
        /// Creates the database when it is missing and a table for each model class when it is missing.
        /// Safe to run again; throws on failure.
        /// </summary>
        public static void MakeMigration(string databaseName)
        {
            var modelTypes = typeof(Manage).Assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && t.BaseType != null && t.BaseType.IsGenericType
                            && t.BaseType.GetGenericTypeDefinition() == typeof(Model<>));
            Database.Migrate(databaseName, modelTypes);
        }
    }
}
