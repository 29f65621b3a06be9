/*
 * A password card entity with a Guid key, owned by one tenant.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.TaldeTia.AIStudy.VipCard;

/// <summary>
/// 密码卡
/// </summary>
public class PasswordCards : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
}
