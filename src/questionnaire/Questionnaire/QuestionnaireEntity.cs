/*
 * Questionnaire aggregate: a title and an embedded list of question references, each holding a
 * question id and name. Create is the only public way to build one, and the caller supplies the
 * id. The private parameterless constructor is for EF Core materialization. Questions starts
 * empty, not null.
 */
using System;
using System.Collections.Generic;
using gardenor.lims.questionnaire.Args.Questionnaire;
using Volo.Abp.Auditing;
using Volo.Abp.Domain.Entities;

namespace gardenor.lims.questionnaire.Questionnaire;

public class QuestionnaireEntity : AggregateRoot<Guid>, IHasCreationTime
{
    public string Title { get; set; }
    public List<QuestionValueObject> Questions { get; set; } = new();
    public DateTime CreationTime { get; set; }

    private QuestionnaireEntity()
    {
    }

    private QuestionnaireEntity(Guid id) : base(id)
    {
    }

    public static QuestionnaireEntity Create(CreateQuestionnaireArgs args)
    {
        return new QuestionnaireEntity(args.Id) { Title = args.Title };
    }
}

public class QuestionValueObject
{
    public Guid QuestionId { get; set; }
    public string QuestionName { get; set; }
}
