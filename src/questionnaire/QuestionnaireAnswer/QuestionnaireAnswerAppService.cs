/*
 * Application service for creating, reading and deleting questionnaire answers. Each call is
 * delegated to QuestionnaireAnswerManager, and the FluentResults outcome is converted to a
 * ResultDto. On failure the manager's errors are passed through; on success the entity is mapped
 * to QuestionnaireAnswerDto.
 */
using FluentResults;
using gardenor.lims.questionnaire;
using gardenor.lims.questionnaire.Args.QuestionnaireAnswer;
using gardenor.lims.questionnaire.QuestionnaireAnswer;
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Uow;

namespace gardenor.lims.questionnaire.QuestionnaireAnswer;

public class QuestionnaireAnswerAppService : ApplicationService, IQuestionnaireAnswerAppService
{
    /// <summary>
    /// Assigned once in the constructor from dependency injection.
    /// </summary>
    private QuestionnaireAnswerManager QuestionnaireAnswerManager;

    public QuestionnaireAnswerAppService(QuestionnaireAnswerManager questionnaireAnswerManager)
    {
        QuestionnaireAnswerManager = questionnaireAnswerManager;
    }

    public async Task<ResultDto<QuestionnaireAnswerDto>> CreateAsync(CreateUpdateQuestionnaireAnswerDto answer)
    {
        // The DTO is turned into creation args with a fresh id. The entity is built through its
        // static Create factory and then handed to the manager.
        var entityResult = await QuestionnaireAnswerManager.CreateAsync(QuestionnaireAnswerEntity.Create(answer.ToCreateQuestionnaireAnswerArgs())).ConfigureAwait(false);
        if (entityResult.IsFailed)
        {
            // The errors are re-wrapped as a failed result of the DTO type, so the method's return
            // type matches on both branches.
            return Result.Fail<QuestionnaireAnswerDto>(entityResult.Errors).ToResultDto();
        }
        else return Result.Ok(entityResult.Value.ToQuestionnaireAnswerDto()).ToResultDto();
    }

    public async Task<ResultDto<QuestionnaireAnswerDto>> GetAsync(Guid id)
    {
        var result = await QuestionnaireAnswerManager.GetAsync(id).ConfigureAwait(false);
        if (result.IsFailed) 
        {
            return Result.Fail<QuestionnaireAnswerDto>(result.Errors).ToResultDto();
                }
        else
        {
            return Result.Ok(result.Value.ToQuestionnaireAnswerDto()).ToResultDto();
        }
    }

    public async Task<ResultDto> DeleteAsync(Guid id)
    {
        var result = await QuestionnaireAnswerManager.DeleteAsync(id).ConfigureAwait(false);
        // The delete result carries no value, so it is converted directly.
        return result.ToResultDto();
    }

   
}
