// Stand-in for ABP's Volo.Abp.EventBus (not served): a local bus that calls every registered handler of
// an event in the caller's scope. Writes are saved at once, so there is no unit of work to wait for.
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.EventBus
{
    public interface IEventHandler
    {
    }
}

namespace Volo.Abp.EventBus.Local
{
    public interface ILocalEventHandler<in TEvent> : IEventHandler
    {
        Task HandleEventAsync(TEvent eventData);
    }

    public interface ILocalEventBus
    {
        Task PublishAsync<TEvent>(TEvent eventData, bool onUnitOfWorkComplete = true) where TEvent : class;
    }

    public class LocalEventBus : ILocalEventBus, ITransientDependency
    {
        private readonly IServiceProvider ServiceProvider;

        public LocalEventBus(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public async Task PublishAsync<TEvent>(TEvent eventData, bool onUnitOfWorkComplete = true) where TEvent : class
        {
            foreach (var handler in ServiceProvider.GetServices<ILocalEventHandler<TEvent>>())
            {
                await handler.HandleEventAsync(eventData);
            }
        }
    }
}
