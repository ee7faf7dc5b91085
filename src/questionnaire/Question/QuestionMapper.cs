/*
 * Turns a stored survey question entity into its DTO by hand, copying each of the seven listed
 * properties straight across.
 */
using gardenor.lims.questionnaire.SurveyQuestion;

namespace gardenor.lims.questionnaire.Question;
public static class QuestionMapper
{
    /// <summary>
    /// Called as entity.ToQuestionDto(). A null entity throws NullReferenceException on the first
    /// property read, because extension methods do not check their target.
    /// </summary>
    public static SurveyQuestionDto ToQuestionDto(this SurveyQuestionEntity entity)
    {
        return new SurveyQuestionDto
        {
            Id = entity.Id,
            IsRequired = entity.IsRequired,
            IsVisible = entity.IsVisible,
            Name = entity.Name,
            Options = entity.Options,
            Title = entity.Title,
            Type = entity.Type,
        };
    }
}
