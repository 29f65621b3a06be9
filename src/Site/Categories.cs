/*
 * Category entity holding only its Guid id and an optional tenant.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.TaldeTia.Site.Site;

/// <summary>
/// 类别
/// </summary>
public class Categories : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
}
