/*
 * Backs ICategoriesRepository with the generic EF Core repository over AIStudyDbContext; it adds
 * nothing and passes the context and current tenant to its base.
 */
using System;
using QuaviNia.TaldeTia.Site.Site;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.TaldeTia.AIStudy.EntityFrameworkCore;

/// <summary>
/// 类别仓储
/// </summary>
public class CategoriesRepository : EfCoreRepository<AIStudyDbContext, Categories, Guid>, ICategoriesRepository
{
    public CategoriesRepository(AIStudyDbContext dbContext, ICurrentTenant currentTenant) : base(dbContext, currentTenant)
    {
    }
}
