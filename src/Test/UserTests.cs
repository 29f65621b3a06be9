/*
 * Records that a user took a test in a channel for a tenant; TestResult rows refer back to it by
 * UserTestId.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.TaldeTia.AIStudy.Test;

/// <summary>
/// 用户测试
/// </summary>
public class UserTests : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid UserId { get; set; }

    public Guid TestId { get; set; }

    public Guid ChannelId { get; set; }
}
