/*
 * Creates one weekly category statistics row per call through the generic repository registered
 * for that entity, and returns the new row's id.
 */
using System;
using System.Threading.Tasks;
using QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;
using QuaviNia.TaldeTia.AIStudy.Test.Interface;
using Volo.Abp.Domain.Repositories;

namespace QuaviNia.TaldeTia.AIStudy.Test.Admin;

/// <summary>
/// 用户类别周统计管理
/// </summary>
public class UserTestCategoryWeekStatisticsAdminAppService : IUserTestCategoryWeekStatisticsAdminAppService
{
    /// <summary>
    /// A generic repository, since this entity has no named repository interface.
    /// </summary>
    private readonly IRepository<UserTestCategoryWeekStatistics, Guid> _userTestCategoryWeekStatisticsRepository;

    public UserTestCategoryWeekStatisticsAdminAppService(IRepository<UserTestCategoryWeekStatistics, Guid> userTestCategoryWeekStatisticsRepository)
    {
        _userTestCategoryWeekStatisticsRepository = userTestCategoryWeekStatisticsRepository;
    }

    public async Task<Guid> InsertAsync(UserTestCategoryWeekStatisticsCreateDto input)
    {
        // All eight fields are copied as given, so Week and the date bounds must already agree. No
        // existing row for the same user, category and week is looked up.
        var userTestCategoryWeekStatistics = await _userTestCategoryWeekStatisticsRepository.InsertAsync(new UserTestCategoryWeekStatistics
        {
            UserId = input.UserId,
            CategoryId = input.CategoryId,
            ChannelId = input.ChannelId,
            StartDate = input.StartDate,
            EndDate = input.EndDate,
            Week = input.Week,
            Level = input.Level,
            TotalRating = input.TotalRating
        });

        return userTestCategoryWeekStatistics.Id;
    }
}
