/*
 * Shapes for select-list results. SelectTwoDto pairs an id with display text, and
 * PagedResultSelectDto holds one page with the total count of all matches. The constructor sets
 * only Id, so Text stays null until it is assigned.
 */
using System.Collections.Generic;

namespace gardenor.lims.questionnaire.PagedResultToSelectTwo;

public class SelectTwoDto<T>
{
    public T Id { get; set; }
    public string Text { get; set; }

    public SelectTwoDto(T id)
    {
        Id = id;
    }
}

public class PagedResultSelectDto<T>
{
    public List<T> Results { get; set; }
    public int TotalCount { get; set; }

    public PagedResultSelectDto()
    {
    }

    public PagedResultSelectDto(int totalCount, List<T> results)
    {
        TotalCount = totalCount;
        Results = results;
    }
}
