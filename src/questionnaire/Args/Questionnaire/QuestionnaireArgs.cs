/*
 * Plain input shapes passed to QuestionnaireEntity.Create and QuestionnaireManager: an id and
 * title for a new questionnaire, question entries to add or replace, a new title, and list
 * filters.
 */
using System;
using System.Collections.Generic;

namespace gardenor.lims.questionnaire.Args.Questionnaire;

public class CreateQuestionnaireArgs
{
    public Guid Id { get; set; }
    public string Title { get; set; }
}

public class CreateQuestionnaireQuestionsArgs
{
    public Guid QuestionnaireId { get; set; }
    public Guid QuestionId { get; set; }
    public string QuestionName { get; set; }
}

public class UpdateQuestionnaireQuestionsArgs
{
    public Guid QuestionnaireId { get; set; }
    public Guid QuestionId { get; set; }
    public string QuestionName { get; set; }
}

public class UpdateQuestionnaireArgs
{
    public string Title { get; set; }
}

public class CreateQuestionnaireFilteredQuery
{
    /// <summary>
    /// A null or empty list turns the id filter off in CreateFilteredQuery.
    /// </summary>
    public List<Guid> Ids { get; set; }
    public string Title { get; set; }
}
