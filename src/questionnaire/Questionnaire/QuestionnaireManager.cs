/*
 * Domain operations on questionnaires over the repository, each returning a FluentResults Result.
 * Callers first load an entity with GetAsync, then pass it to an update or delete method. Each
 * mutating method changes the entity in memory, then calls the repository's UpdateAsync or
 * DeleteAsync on it. CreateFilteredQuery returns an unexecuted query, which the caller pages and
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FluentResults;
using gardenor.lims.questionnaire.Args.Questionnaire;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;

namespace gardenor.lims.questionnaire.Questionnaire;

public class QuestionnaireManager : ITransientDependency
{
    private readonly IRepository<QuestionnaireEntity, Guid> Repository;

    public QuestionnaireManager(IRepository<QuestionnaireEntity, Guid> repository)
    {
        Repository = repository;
    }

    public async Task<Result<QuestionnaireEntity>> GetAsync(Guid id)
    {
        // FindAsync gives null for an unknown id, which becomes a failed Result with a message
        // naming the id instead of an exception.
        var entity = await Repository.FindAsync(id).ConfigureAwait(false);
        return entity == null ? Result.Fail<QuestionnaireEntity>($"Questionnaire {id} was not found") : Result.Ok(entity);
    }

    public async Task<Result<IQueryable<QuestionnaireEntity>>> GetQueryableAsync()
    {
        return Result.Ok(await Repository.GetQueryableAsync().ConfigureAwait(false));
    }

    /// <summary>
    /// Both filters are optional and combine with AND. For example, Ids [a, b] with Title "soil"
    /// keeps only whichever of those two has "soil" in its title. An empty Ids list or a blank
    /// Title skips that filter.
    /// </summary>
    public async Task<Result<IQueryable<QuestionnaireEntity>>> CreateFilteredQuery(CreateQuestionnaireFilteredQuery query)
    {
        var queryable = await Repository.GetQueryableAsync().ConfigureAwait(false);
        return Result.Ok(queryable
            .WhereIf(query.Ids != null && query.Ids.Any(), x => query.Ids.Contains(x.Id))
            .WhereIf(!string.IsNullOrWhiteSpace(query.Title), x => x.Title.Contains(query.Title)));
    }

    public async Task<Result<QuestionnaireEntity>> CreateAsync(QuestionnaireEntity entity)
    {
        return Result.Ok(await Repository.InsertAsync(entity).ConfigureAwait(false));
    }

    /// <summary>
    /// Appends without checking the existing list, so adding a QuestionId that is already present
    /// keeps both entries.
    /// </summary>
    public async Task<Result<QuestionnaireEntity>> AddQuestionnaireQuestionsListAsync(QuestionnaireEntity entity, List<CreateQuestionnaireQuestionsArgs> questions)
    {
        entity.Questions.AddRange(questions.Select(x => new QuestionValueObject { QuestionId = x.QuestionId, QuestionName = x.QuestionName }));
        return Result.Ok(await Repository.UpdateAsync(entity).ConfigureAwait(false));
    }

    public async Task<Result<QuestionnaireEntity>> UpdateQuestionnaireQuestionsListAsync(QuestionnaireEntity entity, List<UpdateQuestionnaireQuestionsArgs> questions)
    {
        // Clearing first makes the given list the complete new set, so an empty list removes every
        // question.
        entity.Questions.Clear();
        entity.Questions.AddRange(questions.Select(x => new QuestionValueObject { QuestionId = x.QuestionId, QuestionName = x.QuestionName }));
        return Result.Ok(await Repository.UpdateAsync(entity).ConfigureAwait(false));
    }

    public async Task<Result<QuestionnaireEntity>> DeleteQuestionnaireQuestionAsync(QuestionnaireEntity entity, Guid questionId)
    {
        // Removes every entry with that QuestionId. An id that is not on the list changes nothing,
        // but the update is still sent.
        entity.Questions.RemoveAll(x => x.QuestionId == questionId);
        return Result.Ok(await Repository.UpdateAsync(entity).ConfigureAwait(false));
    }

    public async Task<Result<QuestionnaireEntity>> UpdateAsync(QuestionnaireEntity entity, UpdateQuestionnaireArgs args)
    {
        entity.Title = args.Title;
        return Result.Ok(await Repository.UpdateAsync(entity).ConfigureAwait(false));
    }

    public async Task<Result> DeleteAsync(QuestionnaireEntity entity)
    {
        await Repository.DeleteAsync(entity).ConfigureAwait(false);
        return Result.Ok();
    }
}
