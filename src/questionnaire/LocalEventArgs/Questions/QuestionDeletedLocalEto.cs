/*
 * Event data for a deleted question: the question's id, a tenant id, and the user who acted.
 */
using System;

namespace gardenor.lims.questionnaire.LocalEventArgs.Questions;

public class QuestionDeletedLocalEto
{
    public Guid TenantId { get; set; }
    public Guid QuestionId { get; set; }
    public CustomCurrentUser CurrentUser { get; set; }
}
