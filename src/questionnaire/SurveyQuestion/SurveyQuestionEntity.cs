/*
 * Survey question aggregate in its own table. It declares no constructors, so the implicit one
 * leaves Id at Guid.Empty until something sets it.
 */
using System;
using Volo.Abp.Auditing;
using Volo.Abp.Domain.Entities;

namespace gardenor.lims.questionnaire.SurveyQuestion;

public class SurveyQuestionEntity : AggregateRoot<Guid>, IHasCreationTime
{
    public string Name { get; set; }
    public string Title { get; set; }
    public string Type { get; set; }
    public bool IsRequired { get; set; }
    public bool IsVisible { get; set; }
    public string Options { get; set; }
    public DateTime CreationTime { get; set; }
}
