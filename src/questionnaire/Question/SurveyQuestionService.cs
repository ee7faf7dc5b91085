/*
 * Application service for survey questions, built on ABP's generic CRUD service, which supplies
 * paging, mapping and permission checks. It offers a name autocomplete, a select list of all
 * questions and a lookup of questions by a set of ids. Create and update validate the input before
 * handing off to the base implementation. A question must have options unless its type is text,
 * and its name must be unique (ignoring case and surrounding spaces) and free of whitespace and
 * the listed punctuation. Delete removes the entity and queues a local event for after the unit of
 * work commits.
 */
using FluentResults;
using gardenor.lims.questionnaire.LocalEventArgs.Questions;
using gardenor.lims.questionnaire.PagedResultToSelectTwo;
using gardenor.lims.questionnaire.SurveyQuestion;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EventBus.Local;

namespace gardenor.lims.questionnaire.Question
{
    public class SurveyQuestionService : CrudAppService<SurveyQuestionEntity, SurveyQuestionDto, Guid, SurveyQuestionGetListDto, CreateUpdateSurveyQuestionDto>, ISurveyQuestionService
    {
        /// <summary>
        /// Used only by DeleteAsync to announce removals to other modules in the same process.
        /// </summary>
        private readonly ILocalEventBus LocalEventBus;
        IStringLocalizer<Localization.questionnaireResource> _L;

        public SurveyQuestionService(IRepository<SurveyQuestionEntity, Guid> repository, IStringLocalizer<Localization.questionnaireResource> localizer, ILocalEventBus localEventBus)
            : base(repository)
        {
            _L = localizer;
            LocalEventBus = localEventBus;
        }


        /// <summary>
        /// A null or whitespace term applies no filter and returns every question. Otherwise both
        /// sides are lowercased and trimmed, so "  AGE" matches "patient_age". The reported total
        /// is the item count, because no paging is applied.
        /// </summary>
        public async Task<PagedResultSelectDto<SelectTwoDto<Guid>>> GetQuestionNameForAutoCompleteAsync(string term)
        {
            var queryable = await Repository.GetQueryableAsync().ConfigureAwait(false);
            var resultList = await AsyncExecuter.ToListAsync(
                    queryable.WhereIf(!string.IsNullOrWhiteSpace(term),
                                    x => x.Name.ToLower().Trim().Contains(term.ToLower().Trim()))
            ).ConfigureAwait(false);

            var items = ObjectMapper.Map<List<SurveyQuestionEntity>, List<SelectTwoDto<Guid>>>(resultList);

            return new PagedResultSelectDto<SelectTwoDto<Guid>>(items.Count, items);
        }

        /// <summary>
        /// Called by the base GetListAsync, which adds sorting and paging. A null or empty Ids list
        /// leaves the query unfiltered.
        /// </summary>
        protected override async Task<IQueryable<SurveyQuestionEntity>> CreateFilteredQueryAsync(SurveyQuestionGetListDto input)
        {
            var queryable = await Repository.GetQueryableAsync().ConfigureAwait(false);

            queryable = queryable.WhereIf(input.Ids != null && input.Ids.Any(), x => input.Ids.Contains(x.Id));

            return queryable;
        }

        /// <summary>
        /// Checks run in this order: permission, options, name uniqueness, then name characters. A
        /// duplicate name fails before its characters are checked.
        /// </summary>
        public override async Task<SurveyQuestionDto> CreateAsync(CreateUpdateSurveyQuestionDto input)
        {
            await CheckCreatePolicyAsync().ConfigureAwait(false);

            // Validation
            if (!IsText(input) && IsOptionsEmpty(input))
            {
                throw new UserFriendlyException(_L["EmptyChoicesWarningText"]);
            }
            // The comparison is case- and trim-insensitive, so "Age" collides with an existing
            // "age ".
            bool nameExists = await Repository
            .AnyAsync(x =>
                x.Name.ToLower().Trim() == input.Name.ToLower().Trim()
            ).ConfigureAwait(false);

            if (nameExists)
            {
                throw new UserFriendlyException(_L["questionnaire:409"], "questionnaire:409");
            }
            if (HasSpaceOrSpecial(input.Name))
            {
                throw new UserFriendlyException(_L["NameCannotHaveSpacesError"]);
            }

            return await base.CreateAsync(input).ConfigureAwait(false);
        }

        /// <summary>
        /// Unlike create, the name characters are checked before uniqueness. The question's own row
        /// is excluded, so saving an unchanged name is allowed.
        /// </summary>
        public override async Task<SurveyQuestionDto> UpdateAsync(Guid id, CreateUpdateSurveyQuestionDto input)
        {

            await CheckUpdatePolicyAsync().ConfigureAwait(false);

            //Validation
            if (!IsText(input) && IsOptionsEmpty(input))
            {
                throw new UserFriendlyException(_L["EmptyChoicesWarningText"]);
            }
            if (HasSpaceOrSpecial(input.Name))
            {
                throw new UserFriendlyException(_L["NameCannotHaveSpacesError"]);
            }

            bool nameExists = await Repository
                .AnyAsync(x =>
                    x.Id != id &&
                    x.Name.ToLower().Trim() == input.Name.ToLower().Trim()
                ).ConfigureAwait(false);

            if (nameExists)
            {
                // A duplicate here raises a BusinessException carrying only the code. Create
                // raises a UserFriendlyException with a localized message instead.
                throw new BusinessException("questionnaire:409");
            }
          

            return await base.UpdateAsync(id, input).ConfigureAwait(false);
        }


        public async Task<ResultDto<List<SelectTwoDto<Guid>>>> GetQuestionsSelectTwoListAsync()
        {

            var queryable = await Repository.GetQueryableAsync().ConfigureAwait(false);
            // The projection is built on the query and runs when ToList is called, returning every
            // question as id and name.
            var questions = queryable.Select(x => new SelectTwoDto<Guid>(x.Id)
            {
                Text = x.Name
            });

            return Result.Ok(questions.ToList()).ToResultDto();
        }
        /// <summary>
        /// Any exception becomes a failed result carrying the exception message instead of
        /// propagating. An empty or null Ids list returns all questions.
        /// </summary>
        public async Task<ResultDto<List<SurveyQuestionDto>>> GetQuestionsByIdsAsync(SurveyQuestionGetListDto input)
        {

            try
            {
                var queryable = await Repository.GetQueryableAsync().ConfigureAwait(false);

                queryable = queryable.WhereIf(input.Ids != null && input.Ids.Any(), x => input.Ids.Contains(x.Id));


                var entities = await queryable.ToListAsync()
                   .ConfigureAwait(false);

                var result = Result.Ok(entities.Select(x => QuestionMapper.ToQuestionDto(x)).ToList());

                return result.ToResultDto();
            }
            catch (Exception e)
            {
                return Result.Fail<List<SurveyQuestionDto>>(e.Message).ToResultDto();
            }
          
        }

        public override async Task DeleteAsync(Guid id)
        {
            await CheckDeletePolicyAsync().ConfigureAwait(false);

            await Repository.DeleteAsync(id).ConfigureAwait(false);

            // With onUnitOfWorkComplete set, handlers run only after the deletion commits, so a
            // rolled-back delete publishes nothing. A host context with no tenant sends
            // Guid.Empty.
            await LocalEventBus.PublishAsync(
                new QuestionDeletedLocalEto
                {
                    TenantId = CurrentTenant.Id ?? Guid.Empty,
                    QuestionId = id,
                    CurrentUser = CurrentUser.ToCustomCurrentUser()
                }
                , onUnitOfWorkComplete: true).ConfigureAwait(false);

            Logger.LogInformation("Question deleted event in questionnaire module published");
        }



        bool IsText(CreateUpdateSurveyQuestionDto input)
        {
            // The match is exact and case-sensitive, so a type of "Text" still requires options.
            return input.Type == "text";
        }

        bool IsOptionsEmpty(CreateUpdateSurveyQuestionDto input)
        {
            return string.IsNullOrWhiteSpace(input.Options);
        }

        bool HasSpaceOrSpecial(string input)
        {
            // Underscores and hyphens are not in the class, so "blood_type" passes, while "blood
            // type" and "a.b" are rejected. A null name makes Regex.IsMatch throw
            // ArgumentNullException.
            return Regex.IsMatch(input, @"[\s!@#$%^&*(),.?\""':{}|<>]");
        }
    }
}
