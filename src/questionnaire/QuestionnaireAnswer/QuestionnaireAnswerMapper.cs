/*
 * Converts an answer DTO into creation args with a newly generated id, and converts an answer
 * entity back into a DTO.
 */
using System;

namespace gardenor.lims.questionnaire.QuestionnaireAnswer
{
    public static class QuestionnaireAnswerMapper
    {
        public static Args.QuestionnaireAnswer.CreateQuestionnaireAnswerArgs ToCreateQuestionnaireAnswerArgs(this CreateUpdateQuestionnaireAnswerDto source)
        {
            // Id is always a new Guid rather than anything from the DTO. ExtraProperties is
            // carried over as given.
            return new Args.QuestionnaireAnswer.CreateQuestionnaireAnswerArgs
            {
                Id = Guid.NewGuid(),
                QuestionnaireId = source.QuestionnaireId,
                Answer = source.Answer,
                ExtraProperties = source.ExtraProperties
            };
        }

        public static QuestionnaireAnswerDto ToQuestionnaireAnswerDto(this QuestionnaireAnswerEntity source)
        {
            // The returned DTO holds the id, the questionnaire id and the answer. ExtraProperties
            // is not included.
            return new QuestionnaireAnswerDto(
                source.Id,
                source.QuestionnaireId,
                source.Answer
            );
        }

    }
}
