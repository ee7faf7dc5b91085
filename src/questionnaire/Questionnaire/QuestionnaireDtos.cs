/*
 * Read results are immutable records. Create and update share one mutable DTO with the title and
 * question list. QuestionnaireGetListDto adds the same id and title filters as
 * CreateQuestionnaireFilteredQuery to paging and sorting.
 */
using System;
using System.Collections.Generic;
using Volo.Abp.Application.Dtos;

namespace gardenor.lims.questionnaire.Questionnaire;

public record QuestionnaireDto(Guid Id, string Title, List<QuestionDto> Questions);

public record QuestionDto(Guid QuestionId, string QuestionName);

public class CreateUpdateQuestionnaireDto
{
    public string Title { get; set; }
    public List<CreateUpdateQuestionDto> Questions { get; set; }
}

public class CreateUpdateQuestionDto
{
    public Guid QuestionId { get; set; }
    public string QuestionName { get; set; }
}

public class QuestionnaireGetListDto : PagedAndSortedResultRequestDto
{
    public List<Guid> Ids { get; set; }
    public string Title { get; set; }
}
