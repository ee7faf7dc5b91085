// Stand-in for ABP's Volo.Abp.Ddd.Application.Contracts DTOs (not served): the members this module uses.
using System.Collections.Generic;

namespace Volo.Abp.Application.Dtos;

public class EntityDto<TKey>
{
    public TKey Id { get; set; }
}

public class PagedAndSortedResultRequestDto
{
    public int SkipCount { get; set; }
    public int MaxResultCount { get; set; } = 10;
    public string Sorting { get; set; }
}

public class PagedResultDto<T>
{
    public IReadOnlyList<T> Items { get; set; }
    public long TotalCount { get; set; }
}
