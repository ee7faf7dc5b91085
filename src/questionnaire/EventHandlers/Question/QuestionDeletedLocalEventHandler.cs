/*
 * Handles the local event raised when a question is deleted. It finds every questionnaire that
 * references the question and asks QuestionnaireManager to remove the question from each one. The
 * outcome for each questionnaire is logged. The work runs inside a unit of work, and the log scope
 * is extended with the tenant and question ids.
 */
using gardenor.lims.questionnaire.Questionnaire;
using gardenor.lims.questionnaire.LocalEventArgs.Questions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System;
using Volo.Abp.Uow;
using FluentResults;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace gardenor.lims.questionnaire.EventHandlers.Question
{
    public class QuestionDeletedLocalEventHandler : LocalEventHandlerBase<QuestionDeletedLocalEventHandler, QuestionDeletedLocalEto>
    {

        private readonly QuestionnaireManager questionnaireManager;

        public QuestionDeletedLocalEventHandler(QuestionnaireManager _questionnaireManager)
        {
            questionnaireManager = _questionnaireManager;
        }

        [UnitOfWork]
        public override async Task ProcessEventAsync(QuestionDeletedLocalEto eventData, string tenantName)
        {
            // GetQueryableAsync returns a result wrapper, and its Value is the queryable of
            // questionnaires.
            IQueryable<QuestionnaireEntity> queryable = (await questionnaireManager.GetQueryableAsync().ConfigureAwait(false)).Value;

            // EF Core translates the Any filter into the database query. ToListAsync loads every
            // matching questionnaire before any removal begins.
            var list = await queryable.Where(x => x.Questions.Any(x => x.QuestionId == eventData.QuestionId)).ToListAsync().ConfigureAwait(false);


            foreach (var item in list)
            {
                // Each questionnaire is updated separately by the manager, which returns a result
                // instead of throwing.
                var update = await questionnaireManager.DeleteQuestionnaireQuestionAsync(item, eventData.QuestionId).ConfigureAwait(false);

                // A failure is only logged at critical level. The loop moves on to the remaining
                // questionnaires and nothing is thrown from here.
                if (update.IsFailed) 
                {
                    Logger.LogCritical("Removing question {id} from questionnaire {name} failed, Service {service}, Method: {method}, Errors: {message}",
                        eventData.QuestionId.ToString(),item.Title, nameof(QuestionDeletedLocalEventHandler),nameof(ProcessEventAsync), update.Errors);
                }
                else 
                {
                    Logger.LogInformation("Question {id} removed succesfully from questionnaire {name}, Service {service}, Method: {method}",
                        eventData.QuestionId.ToString(), item.Title, nameof(QuestionDeletedLocalEventHandler), nameof(ProcessEventAsync));
                }
            }
        }

        /// <summary>
        /// Starts from the base scope entries and adds TenantId and QuestionId, so every log line
        /// written for this event carries both ids.
        /// </summary>
        protected override Dictionary<string, string> GetScopeInformation(QuestionDeletedLocalEto eventData)
        {
            var scopeInformation = base.GetScopeInformation(eventData);
            scopeInformation.Add("TenantId", eventData.TenantId.ToString());
            scopeInformation.Add("QuestionId", eventData.QuestionId.ToString());

            return scopeInformation;
        }
    }
}
