/*
 * Backs IUserTestStatisticsRepository with the generic EF Core repository over AIStudyDbContext.
 * UserTestStatisticsAdminAppService inserts through it, and it adds no members.
 */
using System;
using QuaviNia.TaldeTia.AIStudy.Test;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.TaldeTia.AIStudy.EntityFrameworkCore;

/// <summary>
/// 用户测试统计仓储
/// </summary>
public class UserTestStatisticsRepository : EfCoreRepository<AIStudyDbContext, UserTestStatistics, Guid>, IUserTestStatisticsRepository
{
    public UserTestStatisticsRepository(AIStudyDbContext dbContext, ICurrentTenant currentTenant) : base(dbContext, currentTenant)
    {
    }
}
