using System;
using System.Linq;
using System.Threading.Tasks;
using QuaviNia.TaldeTia.AIStudy.Enum;
using QuaviNia.TaldeTia.AIStudy.Tasks.Job;
using QuaviNia.TaldeTia.AIStudy.Test;
using Xunit;
using static QuaviNia.TaldeTia.AIStudy.Tasks.Tests.TaskHost;

namespace QuaviNia.TaldeTia.AIStudy.Tasks.Tests;

/// <summary>
/// Which results the two last-week jobs score: each run on results of the days around a week.
/// </summary>
public class LastWeekJobsTests
{
    [Theory]
    [InlineData(typeof(UserTestStatisticsCategoryCreateJob), null)]
    [InlineData(typeof(UserTestStatisticsCategoryCreateJob), "2026-12-13")]
    [InlineData(typeof(UserTestStatisticsCategoryWeekCreateJob), null)]
    [InlineData(typeof(UserTestStatisticsCategoryWeekCreateJob), "2026-12-13")]
    public async Task ScoresTheWeekBeforeDealDateOrToday(Type job, string dealDate)
    {
        // 2026-12-13 is a Sunday: the week before is still the one before its own week.
        var monday = dealDate == null ? LastWeekMonday() : new DateTime(2026, 11, 30);
        var (host, days) = await RunAroundWeekAsync(job, dealDate, monday);
        using (host)
        {
            Assert.Equal(days[1..3], Scored(host));
        }
    }

    /// <summary>
    /// The Monday the jobs take for last week's when no DealDate is set.
    /// </summary>
    private static DateTime LastWeekMonday()
    {
        return DateTime.Now.Date.AddDays(-(((int)DateTime.Now.DayOfWeek + 6) % 7) - 7);
    }

    /// <summary>
    /// Adds a right answer on the Sunday before the week, its Monday, its Sunday and the Monday
    /// after, then runs the job.
    /// </summary>
    private static async Task<(TaskHost, int[])> RunAroundWeekAsync(Type job, string dealDate, DateTime monday)
    {
        var host = new TaskHost(new { TenantId, ChannelId, DealDate = dealDate });
        var item = Guid.NewGuid();
        var test = host.AddTest(CompleteType.CompleteOne, 10);
        var question = host.AddQuestion(test, QuestionAnswerGroupType.CorrectOrder, QuestionAnswerType.TheSameSelection, [item]);
        var days = new[] { -1, 0, 6, 7 }.Select(x => int.Parse(monday.AddDays(x).ToString("yyyyMMdd"))).ToArray();
        foreach (var day in days)
        {
            host.AddResult(Guid.NewGuid(), test, day, Answer(question, 1, 5, item));
        }

        await host.RunAsync(job);
        return (host, days);
    }

    private static int[] Scored(TaskHost host)
    {
        return host.Rows<UserTestStatistics>().Select(x => x.Date).Order().ToArray();
    }
}
