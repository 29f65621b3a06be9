/*
 * Backs IPasswordCardsRepository with the generic EF Core repository over AIStudyDbContext; it
 * adds nothing and passes the context and current tenant to its base.
 */
using System;
using QuaviNia.TaldeTia.AIStudy.VipCard;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.TaldeTia.AIStudy.EntityFrameworkCore;

/// <summary>
/// 密码卡仓储
/// </summary>
public class PasswordCardsRepository : EfCoreRepository<AIStudyDbContext, PasswordCards, Guid>, IPasswordCardsRepository
{
    public PasswordCardsRepository(AIStudyDbContext dbContext, ICurrentTenant currentTenant) : base(dbContext, currentTenant)
    {
    }
}
