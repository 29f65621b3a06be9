/*
 * One question of a test, keyed by Guid and owned by a tenant; Answer holds its accepted answer
 * groups and the rules they are compared by.
 */
using System;
using QuaviNia.TaldeTia.AIStudy.Test.Dtos;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.TaldeTia.AIStudy.Test;

/// <summary>
/// 测试题目
/// </summary>
public class Questions : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid TestId { get; set; }

    public QuestionAnswerDto Answer { get; set; }
}
