/*
 * One scored row per user test, dated yyyyMMdd: CorrectPercent is the share of counted answers
 * that were right, IsRight the verdict, and TotalRating the score.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.TaldeTia.AIStudy.Test;

/// <summary>
/// 用户测试统计
/// </summary>
public class UserTestStatistics : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid UserTestId { get; set; }

    public Guid TestId { get; set; }

    public Guid UserId { get; set; }

    public Guid ChannelId { get; set; }

    public int Date { get; set; }

    public double CorrectPercent { get; set; }

    public bool IsRight { get; set; }

    public double TotalRating { get; set; }
}
