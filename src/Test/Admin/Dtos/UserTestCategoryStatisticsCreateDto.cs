/*
 * Input copied field for field into a new daily category statistics row by
 * UserTestCategoryStatisticsAdminAppService.InsertAsync; nothing is derived or checked.
 */
using System;
using QuaviNia.TaldeTia.AIStudy.Enum;

namespace QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;

/// <summary>
/// 用户类别日统计创建
/// </summary>
public class UserTestCategoryStatisticsCreateDto
{
    public Guid UserId { get; set; }

    public Guid CategoryId { get; set; }

    public Guid ChannelId { get; set; }

    public int Date { get; set; }

    public ProficiencyLevel Level { get; set; }

    public double TotalRating { get; set; }
}
