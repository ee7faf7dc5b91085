/*
 * EF Core model for the three aggregates. A questionnaire's questions are stored as owned rows
 * that load and save with their questionnaire. An answer's ExtraProperties dictionary is kept as
 * one JSON text column.
 */
using System.Collections.Generic;
using System.Text.Json;
using gardenor.lims.questionnaire.Questionnaire;
using gardenor.lims.questionnaire.QuestionnaireAnswer;
using gardenor.lims.questionnaire.SurveyQuestion;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace gardenor.lims.questionnaire.EntityFrameworkCore;

public class questionnaireDbContext : DbContext
{
    public DbSet<SurveyQuestionEntity> SurveyQuestions { get; set; }
    public DbSet<QuestionnaireEntity> Questionnaires { get; set; }
    public DbSet<QuestionnaireAnswerEntity> QuestionnaireAnswers { get; set; }

    public questionnaireDbContext(DbContextOptions<questionnaireDbContext> options) : base(options)
    {
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // The key is an Id column that QuestionValueObject lacks, so each entry gets its own key
        // and two entries may share a QuestionId.
        modelBuilder.Entity<QuestionnaireEntity>().OwnsMany(x => x.Questions, questions => questions.HasKey("Id"));
        // The comparer compares and hashes by serialized JSON, so change tracking notices edits
        // inside the dictionary and not only a replaced instance. Values read back are
        // JsonElement, not their first CLR types.
        modelBuilder.Entity<QuestionnaireAnswerEntity>().Property(x => x.ExtraProperties).HasConversion(
            x => JsonSerializer.Serialize(x, (JsonSerializerOptions)null),
            x => JsonSerializer.Deserialize<Dictionary<string, object>>(x, (JsonSerializerOptions)null),
            new ValueComparer<Dictionary<string, object>>(
                (x, y) => JsonSerializer.Serialize(x, (JsonSerializerOptions)null) == JsonSerializer.Serialize(y, (JsonSerializerOptions)null),
                x => JsonSerializer.Serialize(x, (JsonSerializerOptions)null).GetHashCode()));
    }
}
