/*
 * Adds one per-test statistics row per call, joining the caller's scores with identity fields
 * looked up from the user test. It needs both the statistics and the user test repositories.
 */
using System;
using System.Threading.Tasks;
using QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;
using QuaviNia.TaldeTia.AIStudy.Test.Interface;

namespace QuaviNia.TaldeTia.AIStudy.Test.Admin;

/// <summary>
/// 用户测试统计管理
/// </summary>
public class UserTestStatisticsAdminAppService : IUserTestStatisticsAdminAppService
{
    private readonly IUserTestStatisticsRepository _userTestStatisticsRepository;

    private readonly IUserTestsRepository _userTestsRepository;

    public UserTestStatisticsAdminAppService(IUserTestStatisticsRepository userTestStatisticsRepository, IUserTestsRepository userTestsRepository)
    {
        _userTestStatisticsRepository = userTestStatisticsRepository;
        _userTestsRepository = userTestsRepository;
    }

    /// <summary>
    /// The user, test and channel are those of the user test.
    /// </summary>
    public async Task<Guid> InsertAsync(UserTestStatisticsCreateDto input)
    {
        // The user test must exist, because its TestId, UserId and ChannelId are read below
        // without a null check.
        var userTest = await _userTestsRepository.FirstOrDefaultAsync(x => x.Id == input.UserTestId);

        // Date, CorrectPercent, IsRight and TotalRating pass through unchanged; only the three
        // identity fields come from the lookup.
        var userTestStatistics = await _userTestStatisticsRepository.InsertAsync(new UserTestStatistics
        {
            UserTestId = input.UserTestId,
            TestId = userTest.TestId,
            UserId = userTest.UserId,
            ChannelId = userTest.ChannelId,
            Date = input.Date,
            CorrectPercent = input.CorrectPercent,
            IsRight = input.IsRight,
            TotalRating = input.TotalRating
        });

        return userTestStatistics.Id;
    }
}
