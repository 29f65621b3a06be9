/*
 * Baby record linked to one user, with an optional tenant and a creation time.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.TaldeTia.UserRelation.Baby;

/// <summary>
/// 宝宝档案
/// </summary>
public class Babys : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid UserId { get; set; }

    public DateTime CreationTime { get; set; }
}
