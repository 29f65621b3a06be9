/*
 * Runs each of the three jobs through TaskHost on seeded tests, questions and results, then reads
 * back the UserTestStatistics rows. One theory crosses every job with twelve answer comparisons.
 * Another checks how a complete-all result is scored with a stray and an unhandled answer. A third
 * puts a right answer on a test whose MaxTime is 0. All of these use the same JobParam, so every
 * seeded date falls inside each job's window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuaviNia.TaldeTia.AIStudy.Enum;
using QuaviNia.TaldeTia.AIStudy.Tasks.Job;
using QuaviNia.TaldeTia.AIStudy.Test;
using Xunit;
using static QuaviNia.TaldeTia.AIStudy.Tasks.Tests.TaskHost;

namespace QuaviNia.TaldeTia.AIStudy.Tasks.Tests;

/// <summary>
/// The rules that all three jobs score by, each job run on results of 20261201.
/// </summary>
public class ScoringRulesTests
{
    /// <summary>
    /// Static, so every case picks answers by index from the same three ids; the digits in each
    /// comparison string index into this array.
    /// </summary>
    private static readonly Guid[] Items = { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };

    /// <summary>
    /// Every theory fed by AllJobs or JobComparisons runs once for each job listed here.
    /// </summary>
    private static readonly Type[] Jobs = { typeof(UserTestResultDealJob), typeof(UserTestStatisticsCategoryCreateJob), typeof(UserTestStatisticsCategoryWeekCreateJob) };

    /// <summary>
    /// StartDate and EndDate span 20261201 to 20261203 for UserTestResultDealJob. DealDate
    /// 2026-12-09 is a Wednesday, so its previous week runs from 20261130 to 20261206. The seeded
    /// dates therefore count for all three jobs.
    /// </summary>
    private static readonly object JobParam = new { TenantId, ChannelId, StartDate = 20261201, EndDate = 20261203, DealDate = "2026-12-09" };

    /// <summary>
    /// Accepted groups are [0, 1] and [2]: 全对即对 matches one group, 精确匹配 all groups joined.
    /// </summary>
    private static readonly object[][] Comparisons =
    {
        new object[] { QuestionAnswerGroupType.CorrectOrder, QuestionAnswerType.TheSameSelection, "1,0,0", true },
        new object[] { QuestionAnswerGroupType.CorrectOrder, QuestionAnswerType.TheSameSelection, "0,1,2", false },
        new object[] { QuestionAnswerGroupType.CorrectOrder, QuestionAnswerType.TheSameOrderSelection, "0,1", true },
        new object[] { QuestionAnswerGroupType.CorrectOrder, QuestionAnswerType.TheSameOrderSelection, "1,0", false },
        new object[] { QuestionAnswerGroupType.CorrectOrder, QuestionAnswerType.TheSameOneQuestionMultipleSelection, "1,0", true },
        new object[] { QuestionAnswerGroupType.CorrectOrder, QuestionAnswerType.TheSameOneQuestionMultipleSelection, "1,0,0", false },
        new object[] { QuestionAnswerGroupType.ExactMatch, QuestionAnswerType.TheSameSelection, "0,1,2", true },
        new object[] { QuestionAnswerGroupType.ExactMatch, QuestionAnswerType.TheSameSelection, "2,0,1", false },
        new object[] { QuestionAnswerGroupType.ExactMatch, QuestionAnswerType.TheSameOrderSelection, "2,0,1,1", true },
        new object[] { QuestionAnswerGroupType.ExactMatch, QuestionAnswerType.TheSameOrderSelection, "0,1", false },
        new object[] { QuestionAnswerGroupType.ExactMatch, QuestionAnswerType.TheSameOneQuestionMultipleSelection, "2,1,0", true },
        new object[] { QuestionAnswerGroupType.ExactMatch, QuestionAnswerType.TheSameOneQuestionMultipleSelection, "2,1,0,0", false },
    };

    /// <summary>
    /// Supplies the rows for the comparison theory.
    /// </summary>
    public static IEnumerable<object[]> JobComparisons()
    {
        // Puts the job type in front of each comparison, giving 3 × 12 = 36 cases with the job as
        // the first argument.
        return Jobs.SelectMany(job => Comparisons.Select(comparison => comparison.Prepend(job).ToArray()));
    }

    [Theory]
    [MemberData(nameof(JobComparisons))]
    public async Task EachAnswerGroupAndTypeJudgesByItsOwnComparison(Type job, QuestionAnswerGroupType type, QuestionAnswerType answerType, string answer, bool isRight)
    {
        // The host is disposed at the end of each case, which deletes its database file.
        using var host = new TaskHost(JobParam);
        // Maps the index string to item ids; for example "1,0,0" gives Items[1], Items[0],
        // Items[0].
        var items = answer.Split(',').Select(x => Items[int.Parse(x)]).ToArray();
        // The same comparison runs under both complete types, so the verdict is checked for a
        // single-answer test and an all-answers test alike.
        foreach (var completeType in new[] { CompleteType.CompleteOne, CompleteType.CompleteAll })
        {
            var test = host.AddTest(completeType, 10);
            // Two accepted groups: [Items[0], Items[1]] and [Items[2]].
            var question = host.AddQuestion(test, type, answerType, [Items[0], Items[1]], [Items[2]]);
            // Each result has one answer on the first try with no time used; only the verdict and
            // the percent are asserted afterwards.
            host.AddResult(Guid.NewGuid(), test, 20261201, Answer(question, 1, 0, items));
        }

        await host.RunAsync(job);

        var statistics = host.Rows<UserTestStatistics>();
        // One row for each complete type, both dated 20261201.
        Assert.Equal(2, statistics.Count);
        // A single answer makes the percent all or nothing: 100 when right, 0 when wrong.
        Assert.All(statistics, x => Assert.Equal((isRight, isRight ? 100d : 0d), (x.IsRight, x.CorrectPercent)));
    }

    /// <summary>
    /// A complete-all result gets one row over its answers: a question not in the test is skipped,
    /// and an answer type that no rule handles counts nothing.
    /// </summary>
    [Theory]
    [MemberData(nameof(AllJobs))]
    public async Task CompleteAllAveragesItsAnswersInOneRow(Type job)
    {
        // Every job sees the same two results, dated 20261201 and 20261202.
        using var host = new TaskHost(JobParam);
        var test = host.AddTest(CompleteType.CompleteAll, 10);
        var question = host.AddQuestion(test, QuestionAnswerGroupType.CorrectOrder, QuestionAnswerType.TheSameSelection, [Items[0]]);
        var unhandled = host.AddQuestion(test, QuestionAnswerGroupType.CorrectOrder, (QuestionAnswerType)9, [Items[0]]);
        // The answers are right on the question, on a question id that is not in the test, and
        // wrong on the question. Only the first and last are counted, so 1 right of 2 is expected
        // as 50 percent and a rating of 0.5.
        host.AddResult(Guid.NewGuid(), test, 20261201, Answer(question, 1, 0, Items[0]), Answer(Guid.NewGuid(), 1, 0, Items[0]), Answer(question, 1, 0, Items[1]));
        // This result answers only the unhandled question, so it is expected as not right, 0
        // percent and rating 0.
        host.AddResult(Guid.NewGuid(), test, 20261202, Answer(unhandled, 1, 0, Items[0]));

        await host.RunAsync(job);

        // Rows are ordered by Date, so the first tuple belongs to 20261201 and the second to
        // 20261202.
        Assert.Equal(new[] { (true, 50d, 0.5), (false, 0d, 0d) },
            host.Rows<UserTestStatistics>().OrderBy(x => x.Date).Select(x => (x.IsRight, x.CorrectPercent, x.TotalRating)));
    }

    /// <summary>
    /// Wraps each job type as a one-argument theory row.
    /// </summary>
    public static IEnumerable<object[]> AllJobs()
    {
        // Yields one row per job type.
        return Jobs.Select(job => new object[] { job });
    }

    /// <summary>
    /// The last-week jobs cannot score a right answer without a positive MaxTime: the error is
    /// logged and ends the run. UserTestResultDealJob then leaves time out of the score.
    /// </summary>
    [Theory]
    [InlineData(typeof(UserTestResultDealJob), 3)]
    [InlineData(typeof(UserTestStatisticsCategoryCreateJob), 1)]
    [InlineData(typeof(UserTestStatisticsCategoryWeekCreateJob), 1)]
    public async Task RightAnswerWithoutMaxTime(Type job, int scored)
    {
        // All three results fall inside every job's window.
        using var host = new TaskHost(JobParam);
        // MaxTime 0 is the case under test; the second test has MaxTime 10 and gives a later
        // control result.
        var noMaxTime = host.AddTest(CompleteType.CompleteOne, 0);
        var question = host.AddQuestion(noMaxTime, QuestionAnswerGroupType.CorrectOrder, QuestionAnswerType.TheSameSelection, [Items[0]]);
        var test = host.AddTest(CompleteType.CompleteOne, 10);
        var otherQuestion = host.AddQuestion(test, QuestionAnswerGroupType.CorrectOrder, QuestionAnswerType.TheSameSelection, [Items[0]]);
        // Wrong on 20261201, so every job scores it 0 and it needs no MaxTime.
        host.AddResult(Guid.NewGuid(), noMaxTime, 20261201, Answer(question, 1, 5, Items[1]));
        // Right on the second try on 20261202. The last-week jobs end their run here.
        // UserTestResultDealJob scores it 0.3536 without time.
        host.AddResult(Guid.NewGuid(), noMaxTime, 20261202, Answer(question, 2, 5, Items[0]));
        // Right on the first try on 20261203, using 5 of MaxTime 10; only UserTestResultDealJob
        // reaches it, scoring 0.7071.
        host.AddResult(Guid.NewGuid(), test, 20261203, Answer(otherQuestion, 1, 5, Items[0]));

        // The error ends the run inside the job, so the test goes on and checks the rows written
        // so far.
        await host.RunAsync(job);

        // Ratings are rounded to four places and ordered by date.
        var ratings = host.Rows<UserTestStatistics>().OrderBy(x => x.Date).Select(x => Math.Round(x.TotalRating, 4));
        // Take(scored) compares only the rows written before a run stops: one for the last-week
        // jobs and all three for the deal job.
        Assert.Equal(new[] { 0, 0.3536, 0.7071 }.Take(scored), ratings);
    }
}
