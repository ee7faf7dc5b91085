/*
 * Shapes for questionnaire answers and the contract over them. Create takes the questionnaire id,
 * the answer text and extra properties, and returns a record without the extra properties. Get and
 * delete work by answer id, and every result is wrapped in ResultDto.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Application.Services;

namespace gardenor.lims.questionnaire.QuestionnaireAnswer;

public record QuestionnaireAnswerDto(Guid Id, Guid QuestionnaireId, string Answer);

public class CreateUpdateQuestionnaireAnswerDto
{
    public Guid QuestionnaireId { get; set; }
    public string Answer { get; set; }
    public Dictionary<string, object> ExtraProperties { get; set; }
}

public interface IQuestionnaireAnswerAppService : IApplicationService
{
    Task<ResultDto<QuestionnaireAnswerDto>> CreateAsync(CreateUpdateQuestionnaireAnswerDto answer);
    Task<ResultDto<QuestionnaireAnswerDto>> GetAsync(Guid id);
    Task<ResultDto> DeleteAsync(Guid id);
}
