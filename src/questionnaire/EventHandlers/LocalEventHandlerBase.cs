/*
 * Base for local event handlers. HandleEventAsync opens a logging scope naming the concrete
 * handler, then passes the event and the current tenant's name to the subclass's
 * ProcessEventAsync. Logger and CurrentTenant must be set before an event arrives. Subclasses can
 * add scope entries by overriding GetScopeInformation.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EventBus.Local;
using Volo.Abp.MultiTenancy;

namespace gardenor.lims.questionnaire.EventHandlers;

public abstract class LocalEventHandlerBase<THandler, TEvent> : ILocalEventHandler<TEvent>, ITransientDependency
{
    public ILogger<THandler> Logger { get; set; }
    public ICurrentTenant CurrentTenant { get; set; }

    public async Task HandleEventAsync(TEvent eventData)
    {
        using (Logger.BeginScope(GetScopeInformation(eventData)))
        {
            // The tenant name is null when no tenant is current.
            await ProcessEventAsync(eventData, CurrentTenant.Name).ConfigureAwait(false);
        }
    }

    public abstract Task ProcessEventAsync(TEvent eventData, string tenantName);

    protected virtual Dictionary<string, string> GetScopeInformation(TEvent eventData)
    {
        return new Dictionary<string, string> { { "Handler", typeof(THandler).Name } };
    }
}
