/*
 * Read shape of a survey question: the id from EntityDto plus the entity's settable fields except
 * CreationTime.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace gardenor.lims.questionnaire.SurveyQuestion;

public class SurveyQuestionDto : EntityDto<Guid>
{
    public string Name { get; set; }
    public string Title { get; set; }
    public string Type { get; set; }
    public bool IsRequired { get; set; }
    public bool IsVisible { get; set; }
    public string Options { get; set; }
}
