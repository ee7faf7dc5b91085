/*
 * Registers the SQLite context from the "Default" connection string. It also exposes that context
 * as the plain DbContext the repositories take. AddDbContext registers it as scoped, so one scope
 * shares one context.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Modularity;

namespace gardenor.lims.questionnaire.EntityFrameworkCore;

[DependsOn(typeof(questionnaireDomainModule))]
public class questionnaireEntityFrameworkCoreModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        var connectionString = context.Services.GetConfiguration().GetConnectionString("Default");
        context.Services.AddDbContext<questionnaireDbContext>(options => options.UseSqlite(connectionString));
        // The repositories work on the module's context.
        context.Services.AddScoped<DbContext>(provider => provider.GetRequiredService<questionnaireDbContext>());
    }
}
