/*
 * An ABP module with no dependencies or configuration; it only gives the module system a type to
 * load.
 */
using Volo.Abp.Modularity;

namespace gardenor.lims.questionnaire;

public class questionnaireDomainModule : AbpModule
{
}
