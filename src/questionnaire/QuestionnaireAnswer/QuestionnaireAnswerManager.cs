/*
 * Domain operations on answers over the repository, returning FluentResults. GetAsync turns a
 * missing id into a failed Result. DeleteAsync reuses GetAsync, so deleting an unknown id returns
 * that same failure instead of throwing or quietly succeeding.
 */
using System;
using System.Threading.Tasks;
using FluentResults;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;

namespace gardenor.lims.questionnaire.QuestionnaireAnswer;

public class QuestionnaireAnswerManager : ITransientDependency
{
    private readonly IRepository<QuestionnaireAnswerEntity, Guid> Repository;

    public QuestionnaireAnswerManager(IRepository<QuestionnaireAnswerEntity, Guid> repository)
    {
        Repository = repository;
    }

    public async Task<Result<QuestionnaireAnswerEntity>> CreateAsync(QuestionnaireAnswerEntity entity)
    {
        return Result.Ok(await Repository.InsertAsync(entity).ConfigureAwait(false));
    }

    public async Task<Result<QuestionnaireAnswerEntity>> GetAsync(Guid id)
    {
        var entity = await Repository.FindAsync(id).ConfigureAwait(false);
        return entity == null ? Result.Fail<QuestionnaireAnswerEntity>($"Questionnaire answer {id} was not found") : Result.Ok(entity);
    }

    public async Task<Result> DeleteAsync(Guid id)
    {
        var result = await GetAsync(id).ConfigureAwait(false);
        if (result.IsFailed)
        {
            // ToResult keeps the errors but drops the value type, so the failure fits the untyped
            // return.
            return result.ToResult();
        }
        await Repository.DeleteAsync(result.Value).ConfigureAwait(false);
        return Result.Ok();
    }
}
