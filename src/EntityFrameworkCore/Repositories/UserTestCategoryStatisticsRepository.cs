/*
 * Backs IUserTestCategoryStatisticsRepository with the generic EF Core repository over
 * AIStudyDbContext. The daily category statistics service inserts through it, and it adds no
 * members.
 */
using System;
using QuaviNia.TaldeTia.AIStudy.Test;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.TaldeTia.AIStudy.EntityFrameworkCore;

/// <summary>
/// 用户类别日统计仓储
/// </summary>
public class UserTestCategoryStatisticsRepository : EfCoreRepository<AIStudyDbContext, UserTestCategoryStatistics, Guid>, IUserTestCategoryStatisticsRepository
{
    public UserTestCategoryStatisticsRepository(AIStudyDbContext dbContext, ICurrentTenant currentTenant) : base(dbContext, currentTenant)
    {
    }
}
