/*
 * Checks the questionnaire answer service end to end: an answer is stored with its JSON and extra
 * properties, and reading or deleting an id that is not there gives a failed result instead of an
 * exception.
 */
using gardenor.lims.questionnaire.EntityFrameworkCore;
using gardenor.lims.questionnaire.QuestionnaireAnswer;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace gardenor.lims.questionnaire.Tests;

public class QuestionnaireAnswerTests : HostTest
{
    private Task<ResultDto<QuestionnaireAnswerDto>> CreateAnswerAsync(Guid questionnaireId)
    {
        return Get<IQuestionnaireAnswerAppService>().CreateAsync(new CreateUpdateQuestionnaireAnswerDto
        {
            QuestionnaireId = questionnaireId,
            Answer = "{\"hb\":13}",
            ExtraProperties = new() { ["sampleId"] = "S-17" }
        });
    }

    [Fact]
    public async Task Create_stores_the_answer_with_its_extra_properties()
    {
        var questionnaireId = Guid.NewGuid();

        var created = (await CreateAnswerAsync(questionnaireId)).Value;

        // Assert.Equal compares the returned DTO with one built from the id, questionnaire id and
        // answer, so the DTO needs value equality over exactly those three values.
        Assert.Equal(new QuestionnaireAnswerDto(created.Id, questionnaireId, "{\"hb\":13}"), (await Get<IQuestionnaireAnswerAppService>().GetAsync(created.Id)).Value);
        // Reads the column straight from the database to check that the extra properties are
        // stored as one JSON object. EF Core's SqlQueryRaw for a scalar type needs the column to
        // be named Value.
        var stored = Get<questionnaireDbContext>().Database.SqlQueryRaw<string>("SELECT ExtraProperties AS Value FROM QuestionnaireAnswers").Single();
        Assert.Equal("{\"sampleId\":\"S-17\"}", stored);
    }

    [Fact]
    public async Task Unknown_ids_give_failed_results()
    {
        var created = (await CreateAnswerAsync(Guid.NewGuid())).Value;
        var service = Get<IQuestionnaireAnswerAppService>();

        Assert.True((await service.DeleteAsync(created.Id)).IsSuccess);
        Assert.False((await service.GetAsync(created.Id)).IsSuccess);
        // The first delete succeeded, so a second delete of the same id must fail, with the
        // not-found message as its only error.
        Assert.Equal($"Questionnaire answer {created.Id} was not found", (await service.DeleteAsync(created.Id)).Errors.Single());
    }
}
