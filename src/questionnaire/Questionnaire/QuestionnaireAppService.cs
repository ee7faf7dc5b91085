/*
 * Handles questionnaire create, read, update, delete, listing and select-list requests by turning
 * request DTOs into args for QuestionnaireManager and wrapping its FluentResults outcome in a
 * ResultDto. Delete, get, get-for-update and update first load the questionnaire by id through
 * GetAsync and return its errors early, so later steps run only on a loaded entity. Create saves
 * the questionnaire before its questions because the question args need its new Id. Update changes
 * the question list first and then the title, passing the entity each step returns into the next.
 */
using FluentResults;
using gardenor.lims.questionnaire;
using gardenor.lims.questionnaire.Args.Questionnaire;
using gardenor.lims.questionnaire.Extensions;
using gardenor.lims.questionnaire.PagedResultToSelectTwo;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using gardenor.lims.questionnaire.Questionnaire;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace gardenor.lims.questionnaire.Questionnaire
{
    public class QuestionnaireAppService : ApplicationService, IQuestionnaireAppService
    {
        private readonly QuestionnaireManager QuestionnaireManager;

        public QuestionnaireAppService(QuestionnaireManager questionnaireManager)
        {
            QuestionnaireManager = questionnaireManager;
        }

        public async Task<ResultDto<QuestionnaireDto>> CreateAsync(CreateUpdateQuestionnaireDto input)
        {
            // The DTO is mapped to create args and then to a new entity before the manager
            // persists it; on failure the errors are re-wrapped as a QuestionnaireDto failure so
            // the return type still matches.
            var result = await QuestionnaireManager.CreateAsync(QuestionnaireEntity.Create(input.ToCreateQuestionnaireArgs()))
                                                   .ConfigureAwait(false);
            if (result.IsFailed)
                return Result.Fail<QuestionnaireDto>(result.Errors).ToResultDto();

            // Built only after a successful create, because each question arg takes the Id of the
            // saved questionnaire; there is one arg per input question, in input order.
            var questionnaireQuestionArgs = input.Questions.Select(x => new CreateQuestionnaireQuestionsArgs
            {
                QuestionnaireId = result.Value.Id,
                QuestionId = x.QuestionId,
                QuestionName = x.QuestionName
            }).ToList();

            var questionsResult = await QuestionnaireManager.AddQuestionnaireQuestionsListAsync(result.Value, questionnaireQuestionArgs).ConfigureAwait(false);
            if (questionsResult.IsFailed)
                return Result.Fail<QuestionnaireDto>(questionsResult.Errors).ToResultDto();

            // Mapped from the entity returned by the question step rather than the first create
            // result, so the DTO reflects the questions that were added.
            return Result.Ok(questionsResult.Value.ToQuestionnaireDto()).ToResultDto();
        }

        public async Task<ResultDto> DeleteAsync(Guid id)
        {
            // Deleting needs the loaded entity; an unknown id returns the lookup errors and
            // nothing is deleted.
            var questionnaire =  await QuestionnaireManager.GetAsync(id).ConfigureAwait(false);
            if (questionnaire.IsFailed)
                return Result.Fail(questionnaire.Errors).ToResultDto();
            var result = await QuestionnaireManager.DeleteAsync(questionnaire.Value).ConfigureAwait(false);
            return result.ToResultDto();
        }
        public async Task<ResultDto<QuestionnaireDto>> GetAsync(Guid id)
        {
            var result = await QuestionnaireManager.GetAsync(id).ConfigureAwait(false);

            if (result.IsFailed)
                return Result.Fail<QuestionnaireDto>(result.Errors).ToResultDto();

            return Result.Ok(result.Value.ToQuestionnaireDto()).ToResultDto();
        }
        public async Task<ResultDto<PagedResultDto<QuestionnaireDto>>> GetListAsync(QuestionnaireGetListDto input)
        {
            var result = await QuestionnaireManager.CreateFilteredQuery(input.ToCreateQuestionnaireFilteredQuery()).ConfigureAwait(false);

            var filteredQuery = result.Value;
            // Counted before sorting and paging so TotalCount covers every match; for example, 45
            // matches with SkipCount 20 and MaxResultCount 10 yield 10 items and TotalCount 45.
            var totalCount = await AsyncExecuter.CountAsync(filteredQuery).ConfigureAwait(false);

            // Sorting comes before paging so each page is a slice of the requested order rather
            // than an arbitrary one.
            filteredQuery = filteredQuery.ApplySorting(input.Sorting);
            filteredQuery = filteredQuery.ApplyPaging(input.SkipCount, input.MaxResultCount);
            var questionnaires = await AsyncExecuter.ToListAsync(filteredQuery).ConfigureAwait(false);

            return Result.Ok(new PagedResultDto<QuestionnaireDto>
            {
                Items = questionnaires.Select(x => x.ToQuestionnaireDto()).ToList(),
                TotalCount = totalCount
            }).ToResultDto();
        }

        public async Task<ResultDto<CreateUpdateQuestionnaireDto>> GetQuestionnaireForUpdateAsync(Guid id)
        {
            var result = await QuestionnaireManager.GetAsync(id).ConfigureAwait(false);

            if (result.IsFailed)
                return Result.Fail<CreateUpdateQuestionnaireDto>(result.Errors).ToResultDto();

            return Result.Ok(result.Value.ToCreateUpdateQuestionnaireDto()).ToResultDto();
        }

        public async Task<ResultDto<List<SelectTwoDto<Guid>>>> GetQuestionnaireSelectTwoListAsync()
        {
            // No filter or paging is applied, so every questionnaire is returned, each as its Id
            // with its Title as the text.
            var queryable = (await QuestionnaireManager.GetQueryableAsync().ConfigureAwait(false)).Value;

            var queryResult = await queryable.Select(c => new SelectTwoDto<Guid>(c.Id)
            {
                Text = c.Title
            }).ToListAsync().ConfigureAwait(false);

            return Result.Ok(queryResult).ToResultDto();
        }

        public async Task<ResultDto<PagedResultSelectDto<SelectTwoDto<Guid>>>> GetQuestionnaireTitlesForAutoCompleteAsync(string term)
        {
            var queryable = (await QuestionnaireManager.GetQueryableAsync().ConfigureAwait(false)).Value;

            // Both sides are trimmed and lower-cased so matching ignores case and surrounding
            // spaces; for example, term " lab " matches the title "Lab Safety", and no term matches
            // every title.
            queryable = queryable.Where(x => x.Title.Trim().ToLower().Contains((term ?? string.Empty).Trim().ToLower()));

            // The query runs here with no paging, so the whole match set is loaded.
            var queryResult = queryable.Select(c => new SelectTwoDto<Guid>(c.Id)
            {
                Text = c.Title
            }).ToList();

            var pagedResult = new PagedResultSelectDto<SelectTwoDto<Guid>>();
            pagedResult.Results = queryResult;
            // Equals the number of returned items, since nothing was skipped or cut off.
            pagedResult.TotalCount = queryResult.Count();

            return Result.Ok(pagedResult).ToResultDto();
        }

        public async Task<ResultDto<QuestionnaireDto>> UpdateAsync(Guid id, CreateUpdateQuestionnaireDto input)
        {
            var result = await QuestionnaireManager.GetAsync(id).ConfigureAwait(false);
            if (result.IsFailed)
                return Result.Fail<QuestionnaireDto>(result.Errors).ToResultDto();


            // Each input question becomes an update arg tied to the loaded questionnaire's Id.
            var questionnaireQuestionArgs = input.Questions.Select(x => new UpdateQuestionnaireQuestionsArgs
            {
                QuestionnaireId = result.Value.Id,
                QuestionId = x.QuestionId,
                QuestionName = x.QuestionName
            }).ToList();

            // Any failure in the question update stops the method before the title changes.
            var questionsResult = await QuestionnaireManager.UpdateQuestionnaireQuestionsListAsync(result.Value, questionnaireQuestionArgs).ConfigureAwait(false);
            if (questionsResult.IsFailed)
                return Result.Fail<QuestionnaireDto>(questionsResult.Errors).ToResultDto();

            // The title update is applied to the entity returned by the question step, so both
            // changes land on the same instance; only Title is taken from the input here.
            var updateResult = await QuestionnaireManager.UpdateAsync(questionsResult.Value, new UpdateQuestionnaireArgs() 
            { 
                Title = input.Title
            }).ConfigureAwait(false);

            if(updateResult.IsFailed)
                return Result.Fail<QuestionnaireDto>(updateResult.Errors).ToResultDto();

            // The returned DTO comes from the entity after both the question and title updates.
            return Result.Ok(updateResult.Value.ToQuestionnaireDto()).ToResultDto();

        }
    }
}
