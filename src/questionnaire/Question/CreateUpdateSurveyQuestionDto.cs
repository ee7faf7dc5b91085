/*
 * Input for creating or updating a survey question; it has every settable field of
 * SurveyQuestionEntity except CreationTime.
 */
namespace gardenor.lims.questionnaire.Question;

public class CreateUpdateSurveyQuestionDto
{
    public string Name { get; set; }
    public string Title { get; set; }
    public string Type { get; set; }
    public bool IsRequired { get; set; }
    public bool IsVisible { get; set; }
    public string Options { get; set; }
}
