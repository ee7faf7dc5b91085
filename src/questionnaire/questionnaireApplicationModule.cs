/*
 * Declares the ABP application module for questionnaires. It depends on the shared, domain,
 * contracts, DDD application, AutoMapper and FluentValidation modules, then registers an
 * AutoMapper object mapper and this assembly's profiles.
 */
using gardenor.lims.questionnaire.Question;
using gardenor.lims.questionnaire.Questionnaire;
using gardenor.lims.shared;
using Volo.Abp.AutoMapper;
using Volo.Abp.FluentValidation;
using Volo.Abp.Modularity;

namespace gardenor.lims.questionnaire;

[DependsOn(
    typeof(sharedApplicationModule),
    typeof(questionnaireDomainModule),
    typeof(questionnaireApplicationContractsModule),
    typeof(Volo.Abp.Application.AbpDddApplicationModule),
    typeof(AbpAutoMapperModule),
    typeof(AbpFluentValidationModule)
)]
public class questionnaireApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // Registers the mapper under this module type, which is the context that
        // questionnaireAppService selects.
        context.Services.AddAutoMapperObjectMapper<questionnaireApplicationModule>();
        // AddMaps scans this assembly for AutoMapper profiles. With validate set to false, ABP
        // does not check the configuration, so unmapped members do not fail at startup.
        Configure<AbpAutoMapperOptions>(options => { options.AddMaps<questionnaireApplicationModule>(validate: false); });
    }
}
