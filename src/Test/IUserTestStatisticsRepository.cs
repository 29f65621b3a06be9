using System;
using Volo.Abp.Domain.Repositories;

namespace QuaviNia.TaldeTia.AIStudy.Test;

/// <summary>
/// 用户测试统计仓储
/// </summary>
public interface IUserTestStatisticsRepository : IRepository<UserTestStatistics, Guid>
{
}
