/*
 * Backs ITestCategoriesRepository with the generic EF Core repository over AIStudyDbContext; it
 * adds nothing and passes the context and current tenant to its base.
 */
using System;
using QuaviNia.TaldeTia.AIStudy.Test;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.TaldeTia.AIStudy.EntityFrameworkCore;

/// <summary>
/// 测试类别仓储
/// </summary>
public class TestCategoriesRepository : EfCoreRepository<AIStudyDbContext, TestCategories, Guid>, ITestCategoriesRepository
{
    public TestCategoriesRepository(AIStudyDbContext dbContext, ICurrentTenant currentTenant) : base(dbContext, currentTenant)
    {
    }
}
