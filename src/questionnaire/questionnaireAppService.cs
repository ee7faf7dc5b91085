/*
 * Base class for questionnaire application services that points ABP's localization and object
 * mapping at this module.
 */
using System.Linq;
using gardenor.lims.questionnaire.Localization;
using Volo.Abp.Application.Services;

namespace gardenor.lims.questionnaire;

/* Inherit your application services from this class.
 */
public abstract class questionnaireAppService : ApplicationService
{
    protected questionnaireAppService()
    {
        LocalizationResource = typeof(questionnaireResource);
        // Derived services' ObjectMapper resolves the mapper registered for
        // questionnaireApplicationModule.
        ObjectMapperContext = typeof(questionnaireApplicationModule);
    }
}
