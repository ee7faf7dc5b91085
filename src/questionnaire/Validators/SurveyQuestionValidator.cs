/*
 * Uses FluentValidation to reject a survey question create or update request that lacks a title,
 * type or name, or whose name is too long.
 */
using gardenor.lims.questionnaire.Localization;
using Microsoft.Extensions.Localization;
using FluentValidation;

namespace gardenor.lims.questionnaire.Validators;

public class SurveyQuestionValidator : AbstractValidator<Question.CreateUpdateSurveyQuestionDto>
{
    public SurveyQuestionValidator(IStringLocalizer<questionnaireResource> localizer)
    {
        RuleFor(x => x.Title)
            .NotNull()
            .NotEmpty();

        RuleFor(x => x.Type)
            .NotNull()
            .NotEmpty();

        // MaximumLength counts characters, so a 50-character name passes and a 51-character name
        // fails. A null name is left to NotNull.
        RuleFor(x => x.Name)
            .NotNull()
            .NotEmpty()
            .MaximumLength(50);
    }
}
