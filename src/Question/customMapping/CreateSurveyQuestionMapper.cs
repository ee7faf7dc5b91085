/*
 * Maps a create/update survey question DTO onto a SurveyQuestionEntity, either building a new
 * entity or overwriting the fields of an existing one. It is registered as a transient dependency
 * implementing ABP's IObjectMapper for this pair of types.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using gardenor.lims.questionnaire.Question;
using gardenor.lims.questionnaire.SurveyQuestion;
using Volo.Abp.DependencyInjection;
using Volo.Abp.ObjectMapping;

namespace gardenor.lims.Question.customMapping
{
    public class CreateSurveyQuestionMapper : IObjectMapper<CreateUpdateSurveyQuestionDto, SurveyQuestionEntity>, ITransientDependency
    {
        public SurveyQuestionEntity Map(CreateUpdateSurveyQuestionDto source)
        {
            // Options is parsed and then serialized again, so it is stored in a uniform JSON form.
            // A blank value becomes an empty string. Text that is not a JSON object makes AsObject
            // throw.
            var result = new SurveyQuestionEntity
            {
                Title = source.Title,
                Type = source.Type,
                IsRequired = source.IsRequired,
                IsVisible = source.IsVisible,
                Options = string.IsNullOrWhiteSpace(source.Options) ? string.Empty : JsonSerializer.Serialize(
                    JsonNode.Parse(source.Options).AsObject()),
                Name = source.Name
            };

            return result;
        }

        public SurveyQuestionEntity Map(CreateUpdateSurveyQuestionDto source, SurveyQuestionEntity destination)
        {
            destination.Title = source.Title;
            destination.Type = source.Type;
            destination.IsRequired = source.IsRequired;
            destination.IsVisible = source.IsVisible;
            // Unlike the create path, the update path chooses by Type, not by whether Options is
            // blank. A "text" question always gets empty Options. Any other type must carry
            // Options holding a JSON object, or parsing throws.
            destination.Options = (source.Type == "text") ? string.Empty : JsonSerializer.Serialize(
                     JsonNode.Parse(source.Options).AsObject());
            destination.Name = source.Name;

            return destination;
        }
    }
}
