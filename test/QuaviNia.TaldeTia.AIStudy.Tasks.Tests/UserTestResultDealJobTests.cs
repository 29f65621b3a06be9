/*
 * Runs UserTestResultDealJob end to end through TaskHost. One scenario checks its per-test rows,
 * its daily per-category rows, tenant filtering, and that a second run adds nothing. Another
 * checks the StartDate and EndDate window, and the default window of yesterday to today, over more
 * than 100 results. A third calls GetLevel at each band's upper bound. Expected and actual tuples
 * are both sorted by their string form, so the order in which the job writes rows does not matter.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using QuaviNia.TaldeTia.AIStudy.Enum;
using QuaviNia.TaldeTia.AIStudy.Tasks.Job;
using QuaviNia.TaldeTia.AIStudy.Test;
using Xunit;
using static QuaviNia.TaldeTia.AIStudy.Tasks.Tests.TaskHost;

namespace QuaviNia.TaldeTia.AIStudy.Tasks.Tests;

public class UserTestResultDealJobTests
{
    /// <summary>
    /// Answer item ids shared by every case in the class.
    /// </summary>
    private static readonly Guid I1 = Guid.NewGuid(), I2 = Guid.NewGuid(), I3 = Guid.NewGuid();

    [Fact]
    public async Task ScoresResultsOnceAndBuildsDailyCategoryRows()
    {
        // The window 20261207 to 20261208 covers both seeded days.
        using var host = new TaskHost(new { TenantId, ChannelId, StartDate = 20261207, EndDate = 20261208 });
        Guid u1 = Guid.NewGuid(), u2 = Guid.NewGuid(), k1 = Guid.NewGuid(), k2 = Guid.NewGuid();
        // testA is in category k1 only; its single question needs both I1 and I2, in any order.
        var testA = host.AddTest(CompleteType.CompleteOne, 10, k1);
        var qA = host.AddQuestion(testA, QuestionAnswerGroupType.CorrectOrder, QuestionAnswerType.TheSameSelection, [I1, I2]);
        // testB is in both k1 and k2, so its score feeds both daily category rows.
        var testB = host.AddTest(CompleteType.CompleteAll, 10, k1, k2);
        var qB1 = host.AddQuestion(testB, QuestionAnswerGroupType.ExactMatch, QuestionAnswerType.TheSameSelection, [I1], [I2]);
        var qB2 = host.AddQuestion(testB, QuestionAnswerGroupType.CorrectOrder, QuestionAnswerType.TheSameOrderSelection, [I1, I2]);
        // CompleteOne scores only the first answer; CompleteAll averages all its answers in one row.
        var ut1 = host.AddResult(u1, testA, 20261207, Answer(qA, 1, 0, I2, I1), Answer(qA, 1, 0, I3));
        // qB1 uses exact match, so the joined groups I1, I2 are right; qB2 needs I1, I2 in that
        // order and gets I2, I1, so it is wrong. One of two gives 50 percent; with 5 of 10 time
        // used, the expected rating is 0.3536.
        var ut2 = host.AddResult(u1, testB, 20261207, Answer(qB1, 1, 5, I1, I2), Answer(qB2, 1, 5, I2, I1));
        // I1 alone misses I2, so the answer is wrong and the rating is 0.
        var ut3 = host.AddResult(u1, testA, 20261208, Answer(qA, 2, 10, I1));
        // A result with no answers; no statistics row is expected for it.
        host.AddResult(u2, testA, 20261207);
        // Right on the second try with all of MaxTime 10 used; the expected rating is 0.1768.
        var ut5 = host.AddResult(u2, testA, 20261208, Answer(qA, 2, 10, I1, I2));
        // The other tenant's user test shares its Guid with that tenant id.
        var otherTenant = Guid.NewGuid();
        // Same user and test, but in another tenant; because every expected row carries TenantId,
        // this result must not be scored.
        host.Seed(new UserTests { Id = otherTenant, TenantId = otherTenant, UserId = u2, TestId = testA, ChannelId = ChannelId },
            new TestResult { TenantId = otherTenant, UserTestId = otherTenant, TestId = testA, ChannelId = ChannelId, Date = 20261207, Result = [Answer(qA, 1, 0, I1, I2)] });

        await host.RunAsync<UserTestResultDealJob>();

        var statistics = host.Rows<UserTestStatistics>();
        // Every row must carry the host's tenant and channel.
        Assert.All(statistics, x => Assert.Equal((TenantId, ChannelId), (x.TenantId.Value, x.ChannelId)));
        Assert.Equal(new[]
        {
            (ut1, u1, testA, 20261207, true, 100d, 1d),
            (ut2, u1, testB, 20261207, true, 50d, 0.3536),
            (ut3, u1, testA, 20261208, false, 0d, 0d),
            (ut5, u2, testA, 20261208, true, 100d, 0.1768),
        }.OrderBy(x => x.ToString()), statistics.Select(x => (x.UserTestId, x.UserId, x.TestId, x.Date, x.IsRight, x.CorrectPercent, Math.Round(x.TotalRating, 4))).OrderBy(x => x.ToString()));

        // The daily rows are read after the same run.
        var daily = host.Rows<UserTestCategoryStatistics>();
        Assert.All(daily, x => Assert.Equal((TenantId, ChannelId), (x.TenantId.Value, x.ChannelId)));
        // u1 and k1 on 20261207 average ut1 (1) and ut2 (0.3536) to 0.6768, while k2 has only ut2.
        // Their levels follow the bands that LevelBandsIncludeTheirUpperBound checks.
        Assert.Equal(new[]
        {
            (u1, k1, 20261207, ProficiencyLevel.IntermediateMastered, 0.6768),
            (u1, k2, 20261207, ProficiencyLevel.BeginnerMastered, 0.3536),
            (u1, k1, 20261208, ProficiencyLevel.BeginnerUnmastered, 0d),
            (u2, k1, 20261208, ProficiencyLevel.BeginnerMastered, 0.1768),
        }.OrderBy(x => x.ToString()), daily.Select(x => (x.UserId, x.CategoryId, x.Date, x.Level, Math.Round(x.TotalRating, 4))).OrderBy(x => x.ToString()));

        // The second run covers the same dates.
        await host.RunAsync<UserTestResultDealJob>();

        // Still four rows, so results that were already scored are not scored again.
        Assert.Equal(4, host.Rows<UserTestStatistics>().Count);
    }

    [Theory]
    [InlineData(20261207, 20261208)]
    [InlineData(0, 0)]
    public async Task PagesThroughEveryResultBetweenTheDates(int startDate, int endDate)
    {
        using var host = new TaskHost(new { TenantId, ChannelId, StartDate = startDate, EndDate = endDate });
        // Without both dates the job takes yesterday to today.
        var end = endDate > 0 ? new DateTime(2026, 12, 8) : DateTime.Now.Date;
        // Day(0) is the end date in yyyyMMdd, and the offsets move by calendar days.
        int Day(int offset) => int.Parse(end.AddDays(offset).ToString("yyyyMMdd"));
        var test = host.AddTest(CompleteType.CompleteOne, 10);
        var question = host.AddQuestion(test, QuestionAnswerGroupType.CorrectOrder, QuestionAnswerType.TheSameSelection, [I1]);
        // Gives 100 results on the end date, plus one each on the day before, two days before and
        // the day after. That leaves 101 in the window, more than 100, so the job must read past
        // its first 100 results.
        foreach (var day in Enumerable.Repeat(Day(0), 100).Concat([Day(-1), Day(-2), Day(1)]))
        {
            host.AddResult(Guid.NewGuid(), test, day, Answer(question, 1, 0, I1));
        }

        await host.RunAsync<UserTestResultDealJob>();

        var dates = host.Rows<UserTestStatistics>().Select(x => x.Date).ToList();
        // Exactly the 101 results inside the window are scored.
        Assert.Equal(101, dates.Count);
        // Both ends of the window are inclusive.
        Assert.All(dates, x => Assert.InRange(x, Day(-1), Day(0)));
    }

    [Theory]
    [InlineData(0, ProficiencyLevel.BeginnerUnmastered)]
    [InlineData(0.5, ProficiencyLevel.BeginnerMastered)]
    [InlineData(0.65, ProficiencyLevel.IntermediateUnmastered)]
    [InlineData(0.9, ProficiencyLevel.IntermediateMastered)]
    [InlineData(0.91, ProficiencyLevel.Advanced)]
    public async Task LevelBandsIncludeTheirUpperBound(double rating, ProficiencyLevel level)
    {
        // GetLevel needs no data, so the job runs once on an empty database and is then called
        // directly.
        using var host = new TaskHost(new { TenantId, ChannelId });
        var job = await host.RunAsync<UserTestResultDealJob>();

        // Each case sits on a band's upper bound: 0.9 is still IntermediateMastered, while 0.91 is
        // Advanced.
        Assert.Equal(level, await job.GetLevel(rating));
    }
}
