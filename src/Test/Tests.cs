/*
 * A test owned by a tenant: CompleteType selects scoring the first answer alone or all answers
 * together, and Config carries settings such as MaxTime.
 */
using System;
using QuaviNia.TaldeTia.AIStudy.Enum;
using QuaviNia.TaldeTia.AIStudy.Test.Dtos;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.TaldeTia.AIStudy.Test;

/// <summary>
/// 测试
/// </summary>
public class Tests : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public CompleteType CompleteType { get; set; }

    public TestConfigDto Config { get; set; }
}
