/*
 * Base class for the integration tests. InitializeAsync starts the real host with its Default
 * connection string pointed at a temporary file, tests resolve services through Get, and
 * DisposeAsync disposes the application and then deletes the file. The two helpers create the
 * smallest valid question and questionnaire through the services, for tests that only need
 * something to exist.
 */
using gardenor.lims.host;
using gardenor.lims.questionnaire.Question;
using gardenor.lims.questionnaire.Questionnaire;
using gardenor.lims.questionnaire.SurveyQuestion;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Xunit;

namespace gardenor.lims.questionnaire.Tests;

// Each test runs on the host's modules over a database file of its own; each service comes from a
// new scope, as each call through the host does.
public abstract class HostTest : IAsyncLifetime
{
    /// <summary>
    /// xUnit makes a new instance of the test class for each test, so each test gets a fresh file
    /// name and starts from an empty database.
    /// </summary>
    private readonly string DatabaseFile = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.db");
    private IAbpApplicationWithInternalServiceProvider Application;

    public async Task InitializeAsync()
    {
        // The argument uses command-line configuration syntax, so it overrides the Default
        // connection string from any other configuration source.
        Application = await questionnaireHostModule.StartAsync($"--ConnectionStrings:Default=Data Source={DatabaseFile}");
    }

    public Task DisposeAsync()
    {
        Application.Dispose();
        File.Delete(DatabaseFile);
        return Task.CompletedTask;
    }

    protected T Get<T>() => Application.ServiceProvider.CreateScope().ServiceProvider.GetRequiredService<T>();

    /// <summary>
    /// A radio question needs at least one choice, so the default options carry one; pass type
    /// "text" with null options for a question without choices.
    /// </summary>
    protected Task<SurveyQuestionDto> CreateQuestionAsync(string name, string type = "radio", string options = "{\"choices\":[\"A\"]}")
    {
        return Get<ISurveyQuestionService>().CreateAsync(new CreateUpdateSurveyQuestionDto { Name = name, Title = name, Type = type, Options = options });
    }

    protected async Task<QuestionnaireDto> CreateQuestionnaireAsync(string title, params Guid[] questionIds)
    {
        // Each question's name is just its id as text, which is enough for the questionnaire
        // service to accept it.
        var questions = questionIds.Select(id => new CreateUpdateQuestionDto { QuestionId = id, QuestionName = id.ToString() }).ToList();
        return (await Get<IQuestionnaireAppService>().CreateAsync(new CreateUpdateQuestionnaireDto { Title = title, Questions = questions })).Value;
    }
}
