/*
 * Contract for questionnaire calls. Each method wraps its outcome in ResultDto, so a failure can
 * come back as IsSuccess false with messages. Create and update share one input holding the title
 * and the full question list, and GetQuestionnaireForUpdateAsync returns that same shape for
 * editing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using gardenor.lims.questionnaire.PagedResultToSelectTwo;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace gardenor.lims.questionnaire.Questionnaire;

public interface IQuestionnaireAppService : IApplicationService
{
    Task<ResultDto<QuestionnaireDto>> CreateAsync(CreateUpdateQuestionnaireDto input);
    Task<ResultDto<QuestionnaireDto>> UpdateAsync(Guid id, CreateUpdateQuestionnaireDto input);
    Task<ResultDto> DeleteAsync(Guid id);
    Task<ResultDto<QuestionnaireDto>> GetAsync(Guid id);
    Task<ResultDto<CreateUpdateQuestionnaireDto>> GetQuestionnaireForUpdateAsync(Guid id);
    Task<ResultDto<PagedResultDto<QuestionnaireDto>>> GetListAsync(QuestionnaireGetListDto input);
    Task<ResultDto<List<SelectTwoDto<Guid>>>> GetQuestionnaireSelectTwoListAsync();
    Task<ResultDto<PagedResultSelectDto<SelectTwoDto<Guid>>>> GetQuestionnaireTitlesForAutoCompleteAsync(string term);
}
