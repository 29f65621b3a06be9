/*
 * Links one test to one category per row, so a test in several categories has several rows.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.TaldeTia.AIStudy.Test;

/// <summary>
/// 测试所属类别
/// </summary>
public class TestCategories : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid TestId { get; set; }

    public Guid CategoryId { get; set; }
}
