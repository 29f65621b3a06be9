/*
 * Runs UserTestResultDealJob with StartDate 20261204 and EndDate 20261207 on seeded daily category
 * rows, then reads the weekly rows it writes. Each Monday-to-Sunday week that overlaps the range
 * gets one row. Rows are written only for a user with a Babys row, and only from daily rows in the
 * job's channel.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using QuaviNia.TaldeTia.AIStudy.Enum;
using QuaviNia.TaldeTia.AIStudy.Tasks.Job;
using QuaviNia.TaldeTia.AIStudy.Test;
using QuaviNia.TaldeTia.UserRelation.Baby;
using Xunit;
using static QuaviNia.TaldeTia.AIStudy.Tasks.Tests.TaskHost;

namespace QuaviNia.TaldeTia.AIStudy.Tasks.Tests;

public class UserTestStatisticsCategoryWeekDealTests
{
    [Fact]
    public async Task AveragesEachWeekTouchingTheRangeForUsersWithABaby()
    {
        using var host = new TaskHost(new { TenantId, ChannelId, StartDate = 20261204, EndDate = 20261207 });
        Guid withBaby = Guid.NewGuid(), withoutBaby = Guid.NewGuid(), category = Guid.NewGuid();
        UserTestCategoryStatistics Daily(Guid userId, int date, double rating, Guid channelId) =>
            new UserTestCategoryStatistics { TenantId = TenantId, UserId = userId, CategoryId = category, ChannelId = channelId, Date = date, TotalRating = rating };
        // Week 20261130–20261206 averages 0.6, 0.4 and 0.8 to 0.6, including 20261201 even though
        // it falls before StartDate. The 20261205 row belongs to another channel and is left out.
        // 20261207 alone gives 1 for the next week. withoutBaby has no Babys row.
        host.Seed(
            new Babys { TenantId = TenantId, UserId = withBaby, CreationTime = new DateTime(2026, 11, 20, 18, 0, 0) },
            Daily(withBaby, 20261201, 0.6, ChannelId),
            Daily(withBaby, 20261204, 0.4, ChannelId),
            Daily(withBaby, 20261206, 0.8, ChannelId),
            Daily(withBaby, 20261205, 0, Guid.NewGuid()),
            Daily(withBaby, 20261207, 1, ChannelId),
            Daily(withoutBaby, 20261204, 1, ChannelId));

        await host.RunAsync<UserTestResultDealJob>();

        Assert.Equal(new[]
        {
            (20261130, 20261206, 3, ProficiencyLevel.IntermediateUnmastered, 0.6),
            (20261207, 20261213, 4, ProficiencyLevel.Advanced, 1d),
        }, host.Rows<UserTestCategoryWeekStatistics>()
            .Where(x => x.UserId == withBaby && x.CategoryId == category && x.ChannelId == ChannelId && x.TenantId == TenantId)
            .Select(x => (x.StartDate, x.EndDate, x.Week, x.Level, Math.Round(x.TotalRating, 4))).OrderBy(x => x.StartDate));
        // Two rows in all, so withoutBaby and the other channel get none.
        Assert.Equal(2, host.Rows<UserTestCategoryWeekStatistics>().Count);
    }
}
