/*
 * Builds and starts the ABP application that the host runs its calls against. StartAsync creates
 * it with this module as the root, so the questionnaire application and EF Core modules load
 * first. It then initializes the application, which runs OnApplicationInitialization and creates
 * the database schema if none exists yet.
 */
using gardenor.lims.questionnaire;
using gardenor.lims.questionnaire.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Volo.Abp;
using Volo.Abp.Modularity;

namespace gardenor.lims.host;

[DependsOn(typeof(questionnaireApplicationModule), typeof(questionnaireEntityFrameworkCoreModule))]
public class questionnaireHostModule : AbpModule
{
    // Settings come from appsettings.json beside the program, then from the given "--Key=Value" pairs.
    public static async Task<IAbpApplicationWithInternalServiceProvider> StartAsync(params string[] settings)
    {
        var application = await AbpApplicationFactory.CreateAsync<questionnaireHostModule>(options =>
        {
            options.Configuration.BasePath = AppContext.BaseDirectory;
            options.Configuration.CommandLineArgs = settings;
        });
        // InitializeAsync must finish before the service provider is used, because it runs
        // OnApplicationInitialization below.
        await application.InitializeAsync();
        return application;
    }

    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // Log lines go to standard error, so standard output keeps the JSON result.
        context.Services.AddLogging(logging => logging
            .AddConsole(options => options.LogToStandardErrorThreshold = LogLevel.Trace)
            .AddFilter("Microsoft", LogLevel.Warning));
    }

    public override void OnApplicationInitialization(ApplicationInitializationContext context)
    {
        // The DbContext is scoped, so it needs a scope to be resolved here. EnsureCreated does
        // nothing to a database that already has tables, so later model changes are not applied to
        // it.
        using var scope = context.ServiceProvider.CreateScope();
        scope.ServiceProvider.GetRequiredService<questionnaireDbContext>().Database.EnsureCreated();
    }
}
