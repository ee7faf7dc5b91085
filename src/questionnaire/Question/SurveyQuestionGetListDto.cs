/*
 * Paging and sorting input for survey question lists, with an optional id filter.
 */
using System;
using System.Collections.Generic;
using Volo.Abp.Application.Dtos;

namespace gardenor.lims.questionnaire.Question;

public class SurveyQuestionGetListDto : PagedAndSortedResultRequestDto
{
    public List<Guid> Ids { get; set; }
}
