/*
 * Builds the services from appsettings.json and overrides them in memory. The overrides point the
 * Default connection at a temporary SQLite file and give all three jobs the same serialized
 * JobParam. AddAIStudyTasks then registers the services, and the schema is created at once. Each
 * seed and each read opens a DbContext in a new scope, so no tracked entity carries from one call
 * to the next. RunAsync takes a job's registered Quartz job detail and trigger and runs the job
 * directly, without a scheduler. Dispose closes every scope and the provider before the file is
 * deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Quartz;
using Quartz.Impl;
using Quartz.Spi;
using QuaviNia.TaldeTia.AIStudy.EntityFrameworkCore;
using QuaviNia.TaldeTia.AIStudy.Enum;
using QuaviNia.TaldeTia.AIStudy.Test;
using QuaviNia.TaldeTia.AIStudy.Test.Dtos;

namespace QuaviNia.TaldeTia.AIStudy.Tasks.Tests;

/// <summary>
/// The services registered as Program registers them, on a temporary SQLite file, with every
/// job's JobParam set to the given one; runs a job with its scheduled job data.
/// </summary>
public sealed class TaskHost : IDisposable
{
    /// <summary>
    /// Static, so tests can put these ids in JobParam and compare rows with them; every host in a
    /// test run shares them.
    /// </summary>
    public static readonly Guid TenantId = Guid.NewGuid();

    public static readonly Guid ChannelId = Guid.NewGuid();

    /// <summary>
    /// A fresh Guid in the name gives each host its own database file.
    /// </summary>
    private readonly string _file = Path.Combine(Path.GetTempPath(), $"aistudy-{Guid.NewGuid():N}.db");

    /// <summary>
    /// Every scope is kept here so that Dispose can release it, together with the DbContext it
    /// owns, before the file is removed.
    /// </summary>
    private readonly List<IServiceScope> _scopes = new List<IServiceScope>();

    public ServiceProvider Services { get; }

    /// <summary>
    /// Passing an anonymous object without StartDate or EndDate leaves them out of the JSON; the
    /// tests use this to check the job's default window.
    /// </summary>
    public TaskHost(object jobParam)
    {
        // The whole object becomes one JSON string stored as a single configuration value for each
        // job key.
        var json = JsonSerializer.Serialize(jobParam);
        // The in-memory source is added last, so its keys override appsettings.json. Pooling=False
        // keeps no pooled SQLite connection holding the file open when Dispose deletes it.
        var configuration = new ConfigurationBuilder()
            .AddJsonFile("appsettings.json")
            .AddInMemoryCollection(new Dictionary<string, string>
            {
                ["ConnectionStrings:Default"] = $"Data Source={_file};Pooling=False",
                ["Jobs:UserTestResultDealJob:JobParam"] = json,
                ["Jobs:UserTestStatisticsCategoryCreateJob:JobParam"] = json,
                ["Jobs:UserTestStatisticsCategoryWeekCreateJob:JobParam"] = json,
            })
            .Build();
        // The provider is built in the same way as the registration the tasks use, so jobs resolve
        // their real dependencies.
        Services = new ServiceCollection().AddLogging().AddAIStudyTasks(configuration).BuildServiceProvider();
        // Creates the tables from the model on the new file before anything is seeded or run.
        Db().Database.EnsureCreated();
    }

    /// <summary>
    /// Creates the job in a scope of its own and runs it with the job data Program schedules.
    /// </summary>
    public async Task<TJob> RunAsync<TJob>() where TJob : IJob
    {
        // The cast holds because RunAsync(Type) creates an instance of exactly this type.
        return (TJob)await RunAsync(typeof(TJob));
    }

    public async Task<IJob> RunAsync(Type jobType)
    {
        // The job details and triggers are read from QuartzOptions, where the registration placed
        // them.
        var options = Services.GetRequiredService<IOptions<QuartzOptions>>().Value;
        // Single throws if the job type has no registered detail, or if two details share its type
        // name.
        var jobDetail = options.JobDetails.Single(x => x.Key.Name == jobType.Name);
        // TriggerFiredBundle takes an IOperableTrigger. The execution context merges this
        // trigger's and the detail's job data, so the job reads its JobParam as it would when
        // scheduled.
        var trigger = (IOperableTrigger)options.Triggers.Single(x => x.JobKey.Equals(jobDetail.Key));
        // The job's constructor services come from a fresh scope, so its DbContext is not shared
        // with seeding or reading.
        var job = (IJob)ActivatorUtilities.CreateInstance(Scope().ServiceProvider, jobType);
        // The fire time is the current UTC time, and no calendar is passed.
        var bundle = new TriggerFiredBundle(jobDetail, trigger, null, false, DateTimeOffset.UtcNow, null, null, null);
        // The context gets no scheduler, so the job runs only its Execute body.
        await job.Execute(new JobExecutionContextImpl(null, bundle, job));
        return job;
    }

    /// <summary>
    /// Each category id given becomes one TestCategories row.
    /// </summary>
    public Guid AddTest(CompleteType completeType, int maxTime, params Guid[] categoryIds)
    {
        // Config carries only MaxTime; 0 gives a test without a positive MaxTime.
        var test = new Test.Tests { Id = Guid.NewGuid(), TenantId = TenantId, CompleteType = completeType, Config = new TestConfigDto { MaxTime = maxTime } };
        // The category links and the test are saved in one SaveChanges; with no ids, only the test
        // is added.
        Seed(categoryIds.Select(x => new TestCategories { TestId = test.Id, CategoryId = x, TenantId = TenantId }).Append<object>(test).ToArray());
        return test.Id;
    }

    /// <summary>
    /// Each params list becomes one accepted answer group, in the order given.
    /// </summary>
    public Guid AddQuestion(Guid testId, QuestionAnswerGroupType type, QuestionAnswerType answerType, params List<Guid>[] answers)
    {
        // The question is owned by the host's TenantId.
        var question = new Questions
        {
            Id = Guid.NewGuid(),
            TenantId = TenantId,
            TestId = testId,
            Answer = new QuestionAnswerDto { Type = type, AnswerType = answerType, Answers = answers.Select(x => new QuestionAnswerItemDto { AnswerItems = x }).ToList() }
        };
        Seed(question);
        return question.Id;
    }

    /// <summary>
    /// Adds a user test and its result in the channel; returns the user test's id.
    /// </summary>
    public Guid AddResult(Guid userId, Guid testId, int date, params TestResultItemDto[] answers)
    {
        // UserTests gets its Id here so that TestResult can point at it.
        var userTest = new UserTests { Id = Guid.NewGuid(), TenantId = TenantId, UserId = userId, TestId = testId, ChannelId = ChannelId };
        // TestResult is given no Id, so EF Core generates its Guid key on save.
        Seed(userTest, new TestResult { TenantId = TenantId, UserTestId = userTest.Id, TestId = testId, ChannelId = ChannelId, Date = date, Result = answers.ToList() });
        return userTest.Id;
    }

    /// <summary>
    /// Builds one answered item: Id is the question's id, and items are the chosen answer ids in
    /// order.
    /// </summary>
    public static TestResultItemDto Answer(Guid questionId, int tryTimes, double usedTime, params Guid[] items)
    {
        return new TestResultItemDto { Id = questionId, TryTimes = tryTimes, UsedTime = usedTime, AnswerItems = items.ToList() };
    }

    public void Seed(params object[] rows)
    {
        // A fresh context per call, so rows are written at once and none stay tracked.
        using var db = Db();
        db.AddRange(rows);
        db.SaveChanges();
    }

    public List<T> Rows<T>() where T : class
    {
        using var db = Db();
        // AsNoTracking reads what the jobs saved without caching it in this context.
        return db.Set<T>().AsNoTracking().ToList();
    }

    private AIStudyDbContext Db()
    {
        // The context's scope stays in _scopes until Dispose.
        return Scope().ServiceProvider.GetRequiredService<AIStudyDbContext>();
    }

    private IServiceScope Scope()
    {
        // Every new scope is recorded before it is returned.
        var scope = Services.CreateScope();
        _scopes.Add(scope);
        return scope;
    }

    public void Dispose()
    {
        // Scopes close first, then the provider, so no context or connection holds the file when
        // File.Delete runs.
        _scopes.ForEach(x => x.Dispose());
        Services.Dispose();
        File.Delete(_file);
    }
}
