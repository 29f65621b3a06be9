/*
 * Input copied field for field into a new weekly category statistics row by
 * UserTestCategoryWeekStatisticsAdminAppService.InsertAsync.
 */
using System;
using QuaviNia.TaldeTia.AIStudy.Enum;

namespace QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;

/// <summary>
/// 用户类别周统计创建
/// </summary>
public class UserTestCategoryWeekStatisticsCreateDto
{
    public Guid UserId { get; set; }

    public Guid CategoryId { get; set; }

    public Guid ChannelId { get; set; }

    /// <summary>
    /// Stored exactly as given, along with EndDate; the service derives neither.
    /// </summary>
    public int StartDate { get; set; }

    public int EndDate { get; set; }

    /// <summary>
    /// 自宝宝建档起的第几周
    /// </summary>
    public int Week { get; set; }

    public ProficiencyLevel Level { get; set; }

    public double TotalRating { get; set; }
}
