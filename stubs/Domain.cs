// Stand-in for ABP's Volo.Abp.Ddd.Domain, Auditing and Uow packages (not served): entities, creation
// time, and a repository over EF Core that saves each write at once.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Auditing;
using Volo.Abp.Domain.Entities;

namespace Volo.Abp.Auditing
{
    public interface IHasCreationTime
    {
        DateTime CreationTime { get; set; }
    }
}

namespace Volo.Abp.Uow
{
    // Each repository write is saved at once, so this only marks where ABP would open a unit of work.
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class UnitOfWorkAttribute : Attribute
    {
    }
}

namespace Volo.Abp.Domain.Entities
{
    /// <summary>
    /// ABP's AggregateRoot also carries extra properties, a concurrency stamp and domain events;
    /// this stub has only Id.
    /// </summary>
    public abstract class AggregateRoot<TKey>
    {
        public virtual TKey Id { get; protected set; }

        protected AggregateRoot()
        {
        }

        protected AggregateRoot(TKey id)
        {
            Id = id;
        }
    }

    public class EntityNotFoundException : AbpException
    {
        public EntityNotFoundException(Type entityType, object id)
            : base($"There is no {entityType.Name} with id {id}.")
        {
        }
    }
}

namespace Volo.Abp.Domain.Repositories
{
    public interface IRepository<TEntity, TKey> where TEntity : AggregateRoot<TKey>
    {
        Task<IQueryable<TEntity>> GetQueryableAsync();
        Task<bool> AnyAsync(Expression<Func<TEntity, bool>> predicate);
        Task<TEntity> FindAsync(TKey id);
        Task<TEntity> GetAsync(TKey id);
        Task<TEntity> InsertAsync(TEntity entity);
        Task<TEntity> UpdateAsync(TEntity entity);
        Task DeleteAsync(TEntity entity);
        Task DeleteAsync(TKey id);
    }

    public class EfCoreRepository<TEntity, TKey> : IRepository<TEntity, TKey> where TEntity : AggregateRoot<TKey>
    {
        private readonly DbContext DbContext;

        public EfCoreRepository(DbContext dbContext)
        {
            DbContext = dbContext;
        }

        public Task<IQueryable<TEntity>> GetQueryableAsync() => Task.FromResult<IQueryable<TEntity>>(DbContext.Set<TEntity>());

        public Task<bool> AnyAsync(Expression<Func<TEntity, bool>> predicate) => DbContext.Set<TEntity>().AnyAsync(predicate);

        public async Task<TEntity> FindAsync(TKey id) => await DbContext.Set<TEntity>().FindAsync(id);

        public async Task<TEntity> GetAsync(TKey id) => await FindAsync(id) ?? throw new EntityNotFoundException(typeof(TEntity), id);

        public async Task<TEntity> InsertAsync(TEntity entity)
        {
            if (entity is IHasCreationTime hasCreationTime)
            {
                // ABP fills CreationTime from its clock while saving changes. Here the repository
                // sets it from DateTime.Now, and only on insert.
                hasCreationTime.CreationTime = DateTime.Now;
            }
            DbContext.Add(entity);
            await DbContext.SaveChangesAsync();
            return entity;
        }

        public async Task<TEntity> UpdateAsync(TEntity entity)
        {
            DbContext.Update(entity);
            await DbContext.SaveChangesAsync();
            return entity;
        }

        public async Task DeleteAsync(TEntity entity)
        {
            DbContext.Remove(entity);
            await DbContext.SaveChangesAsync();
        }

        public async Task DeleteAsync(TKey id)
        {
            var entity = await FindAsync(id);
            if (entity != null)
            {
                await DeleteAsync(entity);
            }
        }
    }
}
