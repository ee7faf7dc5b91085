/*
 * Input for QuestionnaireAnswerEntity.Create, which copies every value here onto the new answer,
 * including its Id.
 */
using System;
using System.Collections.Generic;

namespace gardenor.lims.questionnaire.Args.QuestionnaireAnswer;

public class CreateQuestionnaireAnswerArgs
{
    public Guid Id { get; set; }
    public Guid QuestionnaireId { get; set; }
    public string Answer { get; set; }
    public Dictionary<string, object> ExtraProperties { get; set; }
}
