/*
 * Offers Where, OrderBy and list reading as plain static calls that take the query first. Each
 * adds to that same query and returns it, so calls chain. OrderBy here always sorts ascending.
 */
using System.Linq.Expressions;
using DrabeniaORM.Postgresql;

namespace DrabeniaORM
{
    /// <summary>
    /// The query builder's steps as static calls on any query.
    /// </summary>
    public static class Extensions
    {
        public static List<T> ToModelList<T>(ModelQuery query, string databaseName)
        {
            return query.List<T>(databaseName);
        }

        public static ModelQuery Where<T>(ModelQuery query, Expression<Func<T, bool>> predicate)
        {
            query.AddWhere(predicate);
            return query;
        }

        public static ModelQuery OrderBy<T>(ModelQuery query, Expression<Func<T, object>> selector)
        {
            query.AddOrder(selector, false);
            return query;
        }
    }
}
