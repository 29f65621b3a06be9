/*
 * Input for UserTestStatisticsAdminAppService.InsertAsync; the remaining fields are copied
 * unchanged into the new row.
 */
using System;

namespace QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;

/// <summary>
/// 用户测试统计创建；用户、测试与渠道取自 UserTestId 的用户测试
/// </summary>
public class UserTestStatisticsCreateDto
{
    /// <summary>
    /// Must name an existing user test.
    /// </summary>
    public Guid UserTestId { get; set; }

    public int Date { get; set; }

    public double CorrectPercent { get; set; }

    public bool IsRight { get; set; }

    public double TotalRating { get; set; }
}
