/*
 * Backs ITestsRepository with the generic EF Core repository over AIStudyDbContext, where each
 * test's Config is read from JSON; nothing is added.
 */
using System;
using QuaviNia.TaldeTia.AIStudy.Test;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.TaldeTia.AIStudy.EntityFrameworkCore;

/// <summary>
/// 测试仓储
/// </summary>
public class TestsRepository : EfCoreRepository<AIStudyDbContext, Tests, Guid>, ITestsRepository
{
    public TestsRepository(AIStudyDbContext dbContext, ICurrentTenant currentTenant) : base(dbContext, currentTenant)
    {
    }
}
