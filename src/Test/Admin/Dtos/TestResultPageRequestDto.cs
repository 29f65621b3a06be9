/*
 * Paging filter read by TestResultAdminAppService.GetPageAsync.
 */
using System;

namespace QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;

/// <summary>
/// 用户测试结果分页请求；日期为 yyyyMMdd，小于等于0时不限
/// </summary>
public class TestResultPageRequestDto
{
    public Guid ChannelId { get; set; }

    public int StartDate { get; set; }

    public int EndDate { get; set; }

    /// <summary>
    /// 页码，从1开始
    /// </summary>
    public int PageIndex { get; set; }

    /// <summary>
    /// Rows per page; PageIndex 2 with PageSize 10 skips the first 10 rows.
    /// </summary>
    public int PageSize { get; set; }
}
