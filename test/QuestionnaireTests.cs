/*
 * Exercises the questionnaire app service against the real host: create, update and delete, list
 * filtering and paging, the picker lists, and the two failure paths. Missing ids give a failed
 * result, while invalid input throws a FluentValidation exception before the method runs.
 */
using FluentValidation;
using gardenor.lims.questionnaire.Questionnaire;
using Xunit;

namespace gardenor.lims.questionnaire.Tests;

public class QuestionnaireTests : HostTest
{
    [Fact]
    public async Task Create_returns_and_stores_the_questionnaire_with_its_questions()
    {
        var first = Guid.NewGuid();
        var second = Guid.NewGuid();

        var created = await CreateQuestionnaireAsync("Lab Safety", first, second);

        Assert.Equal("Lab Safety", created.Title);
        // The questions come back in the order they were given.
        Assert.Equal(new[] { first, second }, created.Questions.Select(x => x.QuestionId));
        // Get uses a new scope, so this read comes from the database and not from anything cached
        // by the create call.
        var stored = (await Get<IQuestionnaireAppService>().GetQuestionnaireForUpdateAsync(created.Id)).Value;
        Assert.Equal(new[] { first, second }, stored.Questions.Select(x => x.QuestionId));
    }

    [Fact]
    public async Task Update_replaces_the_questions_and_the_title()
    {
        var created = await CreateQuestionnaireAsync("Lab Safety", Guid.NewGuid(), Guid.NewGuid());
        var replacement = Guid.NewGuid();

        await Get<IQuestionnaireAppService>().UpdateAsync(created.Id, new CreateUpdateQuestionnaireDto
        {
            Title = "Lab Hygiene",
            Questions = new() { new() { QuestionId = replacement, QuestionName = "gloves" } }
        });

        var stored = (await Get<IQuestionnaireAppService>().GetAsync(created.Id)).Value;
        // The update replaces the question list instead of adding to it, so only the replacement
        // is left.
        Assert.Equal(("Lab Hygiene", replacement), (stored.Title, stored.Questions.Single().QuestionId));
    }

    [Fact]
    public async Task Delete_removes_the_questionnaire()
    {
        var created = await CreateQuestionnaireAsync("Lab Safety", Guid.NewGuid());

        Assert.True((await Get<IQuestionnaireAppService>().DeleteAsync(created.Id)).IsSuccess);
        Assert.False((await Get<IQuestionnaireAppService>().GetAsync(created.Id)).IsSuccess);
    }

    [Fact]
    public async Task GetList_filters_by_ids_and_title_sorts_and_pages()
    {
        var lab = await CreateQuestionnaireAsync("Lab Safety", Guid.NewGuid());
        var blood = await CreateQuestionnaireAsync("Blood Lab", Guid.NewGuid());
        var intake = await CreateQuestionnaireAsync("Intake", Guid.NewGuid());
        var service = Get<IQuestionnaireAppService>();

        // With no Sorting the list is expected newest first: intake was created last, so it comes
        // first.
        Assert.Equal(new[] { intake.Id, blood.Id, lab.Id }, (await service.GetListAsync(new QuestionnaireGetListDto())).Value.Items.Select(x => x.Id));
        // The Title filter "Lab" matches both "Lab Safety" and "Blood Lab", so TotalCount is 2,
        // counted before paging. "Title desc" puts "Lab Safety" first, and MaxResultCount 1 keeps
        // only that one.
        var byTitle = (await service.GetListAsync(new QuestionnaireGetListDto { Title = "Lab", Sorting = "Title desc", MaxResultCount = 1 })).Value;
        Assert.Equal((2L, lab.Id), (byTitle.TotalCount, byTitle.Items.Single().Id));
        // The Ids filter leaves Blood Lab and Intake. Sorting by Title ascending gives Blood Lab,
        // Intake, and SkipCount 1 leaves Intake, while TotalCount still counts both.
        var byIds = (await service.GetListAsync(new QuestionnaireGetListDto { Ids = new() { blood.Id, intake.Id }, Sorting = "Title", SkipCount = 1 })).Value;
        Assert.Equal((2L, intake.Id), (byIds.TotalCount, byIds.Items.Single().Id));
    }

    [Fact]
    public async Task Pickers_list_titles_and_find_them_by_term()
    {
        var lab = await CreateQuestionnaireAsync("Lab Safety", Guid.NewGuid());
        await CreateQuestionnaireAsync("Intake", Guid.NewGuid());
        var service = Get<IQuestionnaireAppService>();

        // The order of the select list is not part of the expectation, so the texts are sorted
        // before comparing.
        Assert.Equal(new[] { "Intake", "Lab Safety" }, (await service.GetQuestionnaireSelectTwoListAsync()).Value.Select(x => x.Text).Order());
        // " lab " still finds "Lab Safety", so the term is expected to be trimmed and matched
        // without regard to case.
        var found = (await service.GetQuestionnaireTitlesForAutoCompleteAsync(" lab ")).Value;
        Assert.Equal((1, lab.Id), (found.TotalCount, found.Results.Single().Id));
        // A null term is expected to return every questionnaire.
        Assert.Equal(2, (await service.GetQuestionnaireTitlesForAutoCompleteAsync(null)).Value.TotalCount);
    }

    [Fact]
    public async Task Unknown_ids_give_failed_results_and_invalid_input_is_refused()
    {
        var unknown = Guid.NewGuid();
        var service = Get<IQuestionnaireAppService>();
        // The input itself is acceptable; the update below is expected to fail only because the id
        // does not exist.
        var input = new CreateUpdateQuestionnaireDto { Title = "Lab", Questions = new() { new() { QuestionId = Guid.NewGuid() } } };

        Assert.False((await service.GetAsync(unknown)).IsSuccess);
        Assert.False((await service.GetQuestionnaireForUpdateAsync(unknown)).IsSuccess);
        Assert.False((await service.UpdateAsync(unknown, input)).IsSuccess);
        Assert.Equal($"Questionnaire {unknown} was not found", (await service.DeleteAsync(unknown)).Errors.Single());
        // A blank title and an empty question list are both refused by the validators, which run
        // before the method body is entered.
        var invalid = await Assert.ThrowsAsync<ValidationException>(() => service.CreateAsync(new CreateUpdateQuestionnaireDto { Title = " ", Questions = new() }));
        // The errors are expected in this order, Title first and then Questions.
        Assert.Equal(new[] { "Title", "Questions" }, invalid.Errors.Select(x => x.PropertyName));
    }
}
