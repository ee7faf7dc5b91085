/*
 * Contract for survey questions. The five CRUD calls come from ICrudAppService, with one DTO for
 * both create and update. It adds autocomplete by term, a full select list, and a lookup by ids.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using gardenor.lims.questionnaire.PagedResultToSelectTwo;
using gardenor.lims.questionnaire.SurveyQuestion;
using Volo.Abp.Application.Services;

namespace gardenor.lims.questionnaire.Question;

public interface ISurveyQuestionService : ICrudAppService<SurveyQuestionDto, Guid, SurveyQuestionGetListDto, CreateUpdateSurveyQuestionDto>
{
    Task<PagedResultSelectDto<SelectTwoDto<Guid>>> GetQuestionNameForAutoCompleteAsync(string term);
    Task<ResultDto<List<SelectTwoDto<Guid>>>> GetQuestionsSelectTwoListAsync();
    Task<ResultDto<List<SurveyQuestionDto>>> GetQuestionsByIdsAsync(SurveyQuestionGetListDto input);
}
