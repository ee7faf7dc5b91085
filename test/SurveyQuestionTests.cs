/*
 * Exercises the survey question service against the real host. It covers JSON option
 * normalization, name rules and duplicate names, update behaviour, list filtering and paging, the
 * name pickers, and the cascade on delete that removes a deleted question from every
 * questionnaire.
 */
using FluentValidation;
using gardenor.lims.questionnaire.Question;
using gardenor.lims.questionnaire.Questionnaire;
using Volo.Abp;
using Volo.Abp.Domain.Entities;
using Xunit;

namespace gardenor.lims.questionnaire.Tests;

public class SurveyQuestionTests : HostTest
{
    [Fact]
    public async Task Create_stores_the_question_with_normalized_options()
    {
        // The options contain extra whitespace, and the stored value is expected as compact JSON.
        var created = await CreateQuestionAsync("blood_type", options: "{ \"choices\" : [\"A\", \"B\"] }");

        var stored = await Get<ISurveyQuestionService>().GetAsync(created.Id);
        Assert.Equal(("blood_type", "{\"choices\":[\"A\",\"B\"]}"), (stored.Name, stored.Options));
    }

    [Fact]
    public async Task Create_refuses_missing_choices_bad_names_duplicates_and_invalid_input()
    {
        await CreateQuestionAsync("blood_type");
        // A text question without options is accepted; choices are only required for a type such
        // as radio.
        await CreateQuestionAsync("notes", type: "text", options: null);

        // Blank options for a radio question are refused with this message.
        Assert.Equal("Add at least one choice to this question.", (await Assert.ThrowsAsync<UserFriendlyException>(() => CreateQuestionAsync("hb", options: " "))).Message);
        Assert.Equal("The question name cannot contain spaces or special characters.", (await Assert.ThrowsAsync<UserFriendlyException>(() => CreateQuestionAsync("blood group"))).Message);
        // " BLOOD_TYPE " collides with the existing "blood_type", so names are expected to be
        // trimmed and compared without regard to case before the duplicate check, which fails with
        // code "questionnaire:409".
        Assert.Equal("questionnaire:409", (await Assert.ThrowsAsync<UserFriendlyException>(() => CreateQuestionAsync(" BLOOD_TYPE "))).Code);
        // A 51-character name without a title breaks validation rules on both Title and Name.
        var invalid = await Assert.ThrowsAsync<ValidationException>(() => Get<ISurveyQuestionService>().CreateAsync(
            new CreateUpdateSurveyQuestionDto { Name = new string('a', 51), Type = "text" }));
        // Distinct is used because one property can produce more than one error.
        Assert.Equal(new[] { "Title", "Name" }, invalid.Errors.Select(error => error.PropertyName).Distinct());
    }

    [Fact]
    public async Task Update_keeps_its_own_name_refuses_another_and_clears_options_for_text()
    {
        var question = await CreateQuestionAsync("blood_type");
        await CreateQuestionAsync("hb");
        var service = Get<ISurveyQuestionService>();

        // Saving a question under its own name is not counted as a duplicate. Changing the type to
        // text clears the options, so "{}" is stored as an empty string.
        var updated = await service.UpdateAsync(question.Id, new CreateUpdateSurveyQuestionDto { Name = "blood_type", Title = "Blood", Type = "text", Options = "{}" });
        Assert.Equal(("Blood", ""), (updated.Title, (await service.GetAsync(question.Id)).Options));
        var duplicate = new CreateUpdateSurveyQuestionDto { Name = "HB", Title = "Blood", Type = "text" };
        // "HB" matches the other question "hb" regardless of case. BusinessException is asserted
        // here, which a UserFriendlyException also satisfies, since in ABP it derives from
        // BusinessException.
        Assert.Equal("questionnaire:409", (await Assert.ThrowsAsync<BusinessException>(() => service.UpdateAsync(question.Id, duplicate))).Code);
        // The same DTO is reused with a name containing a character that is not allowed.
        duplicate.Name = "blood?type";
        await Assert.ThrowsAsync<UserFriendlyException>(() => service.UpdateAsync(question.Id, duplicate));
    }

    [Fact]
    public async Task GetList_filters_by_ids_sorts_and_pages()
    {
        var a = await CreateQuestionAsync("a_question");
        var b = await CreateQuestionAsync("b_question");
        var c = await CreateQuestionAsync("c_question");
        var service = Get<ISurveyQuestionService>();

        // With no Sorting the list is expected newest first.
        Assert.Equal(new[] { c.Id, b.Id, a.Id }, (await service.GetListAsync(new SurveyQuestionGetListDto())).Items.Select(x => x.Id));
        // The Ids filter keeps a and c, "Name desc" orders them c then a, and SkipCount 1 leaves
        // a, while TotalCount still counts both.
        var page = await service.GetListAsync(new SurveyQuestionGetListDto { Ids = new() { a.Id, c.Id }, Sorting = "Name desc", SkipCount = 1 });
        Assert.Equal((2L, a.Id), (page.TotalCount, page.Items.Single().Id));
        // Unlike GetListAsync, this method wraps its list in a result, read through Value.
        Assert.Equal(b.Id, (await service.GetQuestionsByIdsAsync(new SurveyQuestionGetListDto { Ids = new() { b.Id } })).Value.Single().Id);
    }

    [Fact]
    public async Task Pickers_find_questions_by_name()
    {
        var blood = await CreateQuestionAsync("blood_type");
        await CreateQuestionAsync("hb");
        var service = Get<ISurveyQuestionService>();

        // " BLOOD " matches "blood_type", so the term is trimmed and compared without regard to
        // case, and each result's Text is the question's name.
        var found = await service.GetQuestionNameForAutoCompleteAsync(" BLOOD ");
        Assert.Equal((1, blood.Id, "blood_type"), (found.TotalCount, found.Results.Single().Id, found.Results.Single().Text));
        // An empty term is expected to return every question.
        Assert.Equal(2, (await service.GetQuestionNameForAutoCompleteAsync("")).TotalCount);
        Assert.Equal(new[] { "blood_type", "hb" }, (await service.GetQuestionsSelectTwoListAsync()).Value.Select(x => x.Text).Order());
    }

    [Fact]
    public async Task Delete_removes_the_question_from_every_questionnaire_that_lists_it()
    {
        var a = await CreateQuestionAsync("a_question");
        var b = await CreateQuestionAsync("b_question");
        var first = await CreateQuestionnaireAsync("Q1", a.Id, b.Id);
        var second = await CreateQuestionnaireAsync("Q2", a.Id);
        var other = await CreateQuestionnaireAsync("Q3", b.Id);

        // a is listed in questionnaires Q1 and Q2, and b in Q1 and Q3, so deleting a touches Q1
        // and Q2 and leaves Q3 as it was.
        await Get<ISurveyQuestionService>().DeleteAsync(a.Id);

        var questionnaires = Get<IQuestionnaireAppService>();
        Assert.Equal(new[] { b.Id }, (await questionnaires.GetAsync(first.Id)).Value.Questions.Select(x => x.QuestionId));
        Assert.Empty((await questionnaires.GetAsync(second.Id)).Value.Questions);
        Assert.Equal(new[] { b.Id }, (await questionnaires.GetAsync(other.Id)).Value.Questions.Select(x => x.QuestionId));
        // Unlike the questionnaire service, which returns a failed result, this service is
        // expected to throw EntityNotFoundException for a missing id.
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Get<ISurveyQuestionService>().GetAsync(a.Id));
    }
}
