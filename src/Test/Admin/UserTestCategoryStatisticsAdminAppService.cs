/*
 * Creates one daily category statistics row per call from the create dto and returns the new row's
 * id.
 */
using System;
using System.Threading.Tasks;
using QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;
using QuaviNia.TaldeTia.AIStudy.Test.Interface;

namespace QuaviNia.TaldeTia.AIStudy.Test.Admin;

/// <summary>
/// 用户类别日统计管理
/// </summary>
public class UserTestCategoryStatisticsAdminAppService : IUserTestCategoryStatisticsAdminAppService
{
    private readonly IUserTestCategoryStatisticsRepository _userTestCategoryStatisticsRepository;

    public UserTestCategoryStatisticsAdminAppService(IUserTestCategoryStatisticsRepository userTestCategoryStatisticsRepository)
    {
        _userTestCategoryStatisticsRepository = userTestCategoryStatisticsRepository;
    }

    public async Task<Guid> InsertAsync(UserTestCategoryStatisticsCreateDto input)
    {
        // Every field is copied as given. No existing row for the same user, category and date is
        // looked up, so the service itself does not merge repeated calls.
        var userTestCategoryStatistics = await _userTestCategoryStatisticsRepository.InsertAsync(new UserTestCategoryStatistics
        {
            UserId = input.UserId,
            CategoryId = input.CategoryId,
            ChannelId = input.ChannelId,
            Date = input.Date,
            Level = input.Level,
            TotalRating = input.TotalRating
        });

        return userTestCategoryStatistics.Id;
    }
}
