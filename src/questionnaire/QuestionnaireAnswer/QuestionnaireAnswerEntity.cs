/*
 * Answer aggregate: its questionnaire id, the answer text, and a free-form dictionary that the
 * DbContext stores as JSON. Create copies every field from the args, including the caller's id,
 * and keeps the same dictionary instance rather than a copy. The private constructor is for EF
 * Core.
 */
using System;
using System.Collections.Generic;
using gardenor.lims.questionnaire.Args.QuestionnaireAnswer;
using Volo.Abp.Domain.Entities;

namespace gardenor.lims.questionnaire.QuestionnaireAnswer;

public class QuestionnaireAnswerEntity : AggregateRoot<Guid>
{
    public Guid QuestionnaireId { get; set; }
    public string Answer { get; set; }
    public Dictionary<string, object> ExtraProperties { get; set; }

    private QuestionnaireAnswerEntity()
    {
    }

    private QuestionnaireAnswerEntity(Guid id) : base(id)
    {
    }

    public static QuestionnaireAnswerEntity Create(CreateQuestionnaireAnswerArgs args)
    {
        return new QuestionnaireAnswerEntity(args.Id)
        {
            QuestionnaireId = args.QuestionnaireId,
            Answer = args.Answer,
            ExtraProperties = args.ExtraProperties
        };
    }
}
