/*
 * Declares an empty class with no members, so it can serve only as a type token.
 */
namespace gardenor.lims.questionnaire.Localization;

public class questionnaireResource
{
}
