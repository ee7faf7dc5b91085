/*
 * Hand-written extension methods that convert between questionnaire DTOs, the questionnaire
 * entity, its question value objects, and the creation args and filter query used by the domain
 * layer.
 */
using System;
using System.Linq;

namespace gardenor.lims.questionnaire.Questionnaire
{
    public static class QuestionnaireMapper
    {
        public static Args.Questionnaire.CreateQuestionnaireArgs ToCreateQuestionnaireArgs(this CreateUpdateQuestionnaireDto source)
        {
            // Each call generates a new Guid, so mapping the same DTO twice yields two different
            // ids. Only the title is copied.
            return new Args.Questionnaire.CreateQuestionnaireArgs
            {
                Id = Guid.NewGuid(),
                Title = source.Title,
            };
        }

        public static QuestionnaireDto ToQuestionnaireDto(this QuestionnaireEntity source)
        {
            // Each question value object is converted through ToQuestionDto, keeping the order of
            // the entity's Questions.
            return new QuestionnaireDto
            (
                source.Id,
                source.Title,
                source.Questions.Select(x => x.ToQuestionDto()).ToList()
            );
        }

        public static QuestionDto ToQuestionDto(this QuestionValueObject source)
        {
            return new QuestionDto
            (
                source.QuestionId,
                source.QuestionName
            );
        }

        public static Args.Questionnaire.CreateQuestionnaireFilteredQuery ToCreateQuestionnaireFilteredQuery(this QuestionnaireGetListDto source)
        {
            // Copies the Ids and Title filters from the list request into the query object.
            return new Args.Questionnaire.CreateQuestionnaireFilteredQuery
            {
                Ids = source.Ids,
                Title = source.Title
            };
        }

        public static CreateUpdateQuestionnaireDto ToCreateUpdateQuestionnaireDto(this QuestionnaireEntity source)
        {
            // Builds new CreateUpdateQuestionDto objects with the question id and name, so the
            // returned list is separate from the entity's collection.
            return new CreateUpdateQuestionnaireDto
            {
                Title = source.Title,
                Questions = source.Questions.Select(x => new CreateUpdateQuestionDto
                {
                    QuestionId = x.QuestionId,
                    QuestionName = x.QuestionName
                }).ToList()
            };
        }


    }
}
