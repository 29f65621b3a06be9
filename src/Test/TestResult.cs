/*
 * One user test's submitted answers for a tenant and channel; Date is an int in yyyyMMdd form,
 * such as 20261201, and Result lists each answered item.
 */
using System;
using System.Collections.Generic;
using QuaviNia.TaldeTia.AIStudy.Test.Dtos;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.TaldeTia.AIStudy.Test;

/// <summary>
/// 用户测试结果；Date 为 yyyyMMdd
/// </summary>
public class TestResult : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid UserTestId { get; set; }

    public Guid TestId { get; set; }

    public Guid ChannelId { get; set; }

    public int Date { get; set; }

    public List<TestResultItemDto> Result { get; set; }
}
