// Stand-in for ABP's Volo.Abp.Ddd.Application services (not served): the members this module calls,
// with the helpers taken from the container that AbpDddApplicationModule hands to each service.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Auditing;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Linq;
using Volo.Abp.MultiTenancy;
using Volo.Abp.ObjectMapping;
using Volo.Abp.Users;

namespace Volo.Abp.Application.Services;

public interface IApplicationService
{
}

public interface ICrudAppService<TEntityDto, in TKey, in TGetListInput, in TCreateInput> : IApplicationService
{
    Task<TEntityDto> GetAsync(TKey id);
    Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input);
    Task<TEntityDto> CreateAsync(TCreateInput input);
    Task<TEntityDto> UpdateAsync(TKey id, TCreateInput input);
    Task DeleteAsync(TKey id);
}

public abstract class ApplicationService : IApplicationService, ITransientDependency
{
    public IAbpLazyServiceProvider LazyServiceProvider { get; set; }
    protected IObjectMapper ObjectMapper => LazyServiceProvider.LazyGetRequiredService<IObjectMapper>();
    protected IAsyncQueryableExecuter AsyncExecuter => LazyServiceProvider.LazyGetRequiredService<IAsyncQueryableExecuter>();
    protected ICurrentTenant CurrentTenant => LazyServiceProvider.LazyGetRequiredService<ICurrentTenant>();
    protected ICurrentUser CurrentUser => LazyServiceProvider.LazyGetRequiredService<ICurrentUser>();
    protected ILogger Logger => LazyServiceProvider.LazyGetRequiredService<ILoggerFactory>().CreateLogger(GetType().FullName);
    protected Type LocalizationResource { get; set; }
    protected Type ObjectMapperContext { get; set; }
}

public abstract class CrudAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput>
    : ApplicationService, ICrudAppService<TEntityDto, TKey, TGetListInput, TCreateInput>
    where TEntity : AggregateRoot<TKey>
    where TGetListInput : PagedAndSortedResultRequestDto
{
    protected IRepository<TEntity, TKey> Repository { get; }

    protected CrudAppService(IRepository<TEntity, TKey> repository)
    {
        Repository = repository;
    }

    public virtual async Task<TEntityDto> GetAsync(TKey id)
    {
        return ObjectMapper.Map<TEntity, TEntityDto>(await Repository.GetAsync(id));
    }

    public virtual async Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input)
    {
        var query = await CreateFilteredQueryAsync(input);
        var totalCount = await AsyncExecuter.CountAsync(query);
        query = input.Sorting.IsNullOrWhiteSpace()
            ? query.OrderByDescending(e => ((IHasCreationTime)e).CreationTime)
            : query.OrderBy(input.Sorting);
        var entities = await AsyncExecuter.ToListAsync(query.Skip(input.SkipCount).Take(input.MaxResultCount));
        return new PagedResultDto<TEntityDto> { TotalCount = totalCount, Items = ObjectMapper.Map<List<TEntity>, List<TEntityDto>>(entities) };
    }

    public virtual async Task<TEntityDto> CreateAsync(TCreateInput input)
    {
        await CheckCreatePolicyAsync();
        // ABP's CrudAppService gives a mapped entity with an empty Guid id a new one from its GUID
        // generator and sets its tenant id before inserting. This stub inserts the entity exactly
        // as mapped.
        var entity = await Repository.InsertAsync(ObjectMapper.Map<TCreateInput, TEntity>(input));
        return ObjectMapper.Map<TEntity, TEntityDto>(entity);
    }

    public virtual async Task<TEntityDto> UpdateAsync(TKey id, TCreateInput input)
    {
        await CheckUpdatePolicyAsync();
        var entity = ObjectMapper.Map(input, await Repository.GetAsync(id));
        return ObjectMapper.Map<TEntity, TEntityDto>(await Repository.UpdateAsync(entity));
    }

    public virtual async Task DeleteAsync(TKey id)
    {
        await CheckDeletePolicyAsync();
        await Repository.DeleteAsync(id);
    }

    protected virtual Task<IQueryable<TEntity>> CreateFilteredQueryAsync(TGetListInput input)
    {
        return Repository.GetQueryableAsync();
    }

    // No permission is set for this module, so the policy checks pass.
    protected virtual Task CheckCreatePolicyAsync() => Task.CompletedTask;
    protected virtual Task CheckUpdatePolicyAsync() => Task.CompletedTask;
    protected virtual Task CheckDeletePolicyAsync() => Task.CompletedTask;
}
