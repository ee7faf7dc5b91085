/*
 * Extension methods that order and page an IQueryable. Sorting uses a Dynamic LINQ string, and
 * paging is applied only when a skip value is given.
 */
using System.Linq;
using System.Linq.Dynamic.Core;
using Volo.Abp;
using Volo.Abp.Auditing;

namespace gardenor.lims.questionnaire.Extensions
{
    public static class QueryExtension
    {
        public static IQueryable<T> ApplySorting<T>(this IQueryable<T> query, string sorting)
        {
            if (sorting.IsNullOrWhiteSpace())
            {
                // With no sort string, rows are ordered newest first by creation time. The cast
                // requires T to implement IHasCreationTime.
                return query.OrderByDescending(e => ((IHasCreationTime)e).CreationTime);
            }

            return query.OrderBy(sorting);
        }

        public static IQueryable<T> ApplyPaging<T>(this IQueryable<T> query, int? Skip, int? Take = 10)
        {
            if (Skip.HasValue)
            {
                // When Skip is given, Take must have a value. It defaults to 10, so Skip 20
                // returns rows 21 to 30.
                return query.Skip(Skip.Value).Take(Take.Value);
            }
            return query;
        }
    }
}
