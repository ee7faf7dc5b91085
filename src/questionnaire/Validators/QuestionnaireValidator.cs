/*
 * Uses FluentValidation to reject a questionnaire create or update request whose title or question
 * list is missing or empty.
 */
using gardenor.lims.questionnaire.Localization;
using Microsoft.Extensions.Localization;
using FluentValidation;

namespace gardenor.lims.questionnaire.Validators;

public class QuestionnaireValidator : AbstractValidator<Questionnaire.CreateUpdateQuestionnaireDto>
{
    public QuestionnaireValidator(IStringLocalizer<questionnaireResource> localizer)
    {
        // For strings, NotEmpty also rejects whitespace-only values such as "  ".
        RuleFor(x => x.Title)
            .NotNull()
            .NotEmpty();

        // On a collection, NotEmpty fails for zero items, so at least one question is required.
        RuleFor(x => x.Questions)
            .NotNull()
            .NotEmpty();
    }
}
