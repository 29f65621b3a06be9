/*
 * Backs ITestResultRepository with the generic EF Core repository over AIStudyDbContext, so each
 * Result loads through the context's JSON conversion; no members are added.
 */
using System;
using QuaviNia.TaldeTia.AIStudy.Test;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.TaldeTia.AIStudy.EntityFrameworkCore;

/// <summary>
/// 用户测试结果仓储
/// </summary>
public class TestResultRepository : EfCoreRepository<AIStudyDbContext, TestResult, Guid>, ITestResultRepository
{
    public TestResultRepository(AIStudyDbContext dbContext, ICurrentTenant currentTenant) : base(dbContext, currentTenant)
    {
    }
}
