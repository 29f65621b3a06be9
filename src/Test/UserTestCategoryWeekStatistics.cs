/*
 * Weekly row per user, category and channel: StartDate and EndDate are the week's Monday and
 * Sunday in yyyyMMdd, TotalRating averages that week's daily ratings, and Level is the band of
 * that average.
 */
using System;
using QuaviNia.TaldeTia.AIStudy.Enum;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace QuaviNia.TaldeTia.AIStudy.Test;

/// <summary>
/// 用户类别周统计
/// </summary>
public class UserTestCategoryWeekStatistics : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid UserId { get; set; }

    public Guid CategoryId { get; set; }

    public Guid ChannelId { get; set; }

    public int StartDate { get; set; }

    public int EndDate { get; set; }

    public int Week { get; set; }

    public ProficiencyLevel Level { get; set; }

    public double TotalRating { get; set; }
}
