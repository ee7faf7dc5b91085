/*
 * Copies the current user's id and name out of ABP's ICurrentUser into a plain object, such as the
 * one QuestionDeletedLocalEto carries.
 */
using System;
using Volo.Abp.Users;

namespace gardenor.lims.questionnaire;

public class CustomCurrentUser
{
    public Guid? Id { get; set; }
    public string UserName { get; set; }
}

public static class CurrentUserExtensions
{
    public static CustomCurrentUser ToCustomCurrentUser(this ICurrentUser currentUser)
    {
        return new CustomCurrentUser { Id = currentUser.Id, UserName = currentUser.UserName };
    }
}
