/*
 * Backs IUserTestsRepository with the generic EF Core repository over AIStudyDbContext. User tests
 * are looked up through it by id, and it adds nothing.
 */
using System;
using QuaviNia.TaldeTia.AIStudy.Test;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.TaldeTia.AIStudy.EntityFrameworkCore;

/// <summary>
/// 用户测试仓储
/// </summary>
public class UserTestsRepository : EfCoreRepository<AIStudyDbContext, UserTests, Guid>, IUserTestsRepository
{
    public UserTestsRepository(AIStudyDbContext dbContext, ICurrentTenant currentTenant) : base(dbContext, currentTenant)
    {
    }
}
