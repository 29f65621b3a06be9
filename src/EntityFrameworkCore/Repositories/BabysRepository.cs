/*
 * Backs IBabysRepository with the generic EF Core repository over AIStudyDbContext, adding no
 * members; the context and current tenant go straight to the base.
 */
using System;
using QuaviNia.TaldeTia.UserRelation.Baby;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.TaldeTia.AIStudy.EntityFrameworkCore;

/// <summary>
/// 宝宝档案仓储
/// </summary>
public class BabysRepository : EfCoreRepository<AIStudyDbContext, Babys, Guid>, IBabysRepository
{
    public BabysRepository(AIStudyDbContext dbContext, ICurrentTenant currentTenant) : base(dbContext, currentTenant)
    {
    }
}
