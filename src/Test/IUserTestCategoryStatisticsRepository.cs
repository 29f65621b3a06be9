using System;
using Volo.Abp.Domain.Repositories;

namespace QuaviNia.TaldeTia.AIStudy.Test;

/// <summary>
/// 用户类别日统计仓储
/// </summary>
public interface IUserTestCategoryStatisticsRepository : IRepository<UserTestCategoryStatistics, Guid>
{
}
