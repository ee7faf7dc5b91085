// Stand-in for ABP's Users, MultiTenancy and Linq abstractions (not served). There is no sign-in
// service here, so nobody is signed in; and there is no tenant, so calls run on the host side.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Users
{
    public interface ICurrentUser
    {
        Guid? Id { get; }
        string UserName { get; }
    }

    public class CurrentUser : ICurrentUser, ITransientDependency
    {
        public Guid? Id => null;
        public string UserName => null;
    }
}

namespace Volo.Abp.MultiTenancy
{
    public interface ICurrentTenant
    {
        Guid? Id { get; }
        string Name { get; }
    }

    public class CurrentTenant : ICurrentTenant, ITransientDependency
    {
        public Guid? Id => null;
        public string Name => null;
    }
}

namespace Volo.Abp.Linq
{
    public interface IAsyncQueryableExecuter
    {
        Task<List<T>> ToListAsync<T>(IQueryable<T> queryable);
        Task<int> CountAsync<T>(IQueryable<T> queryable);
    }

    public class EfCoreAsyncQueryableExecuter : IAsyncQueryableExecuter, ITransientDependency
    {
        public Task<List<T>> ToListAsync<T>(IQueryable<T> queryable) => EntityFrameworkQueryableExtensions.ToListAsync(queryable);

        public Task<int> CountAsync<T>(IQueryable<T> queryable) => EntityFrameworkQueryableExtensions.CountAsync(queryable);
    }
}
