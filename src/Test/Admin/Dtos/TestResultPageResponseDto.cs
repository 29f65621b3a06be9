/*
 * One stored test result as paged out, with its per-question answers read back from JSON.
 */
using System;
using System.Collections.Generic;
using QuaviNia.TaldeTia.AIStudy.Test.Dtos;

namespace QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;

/// <summary>
/// 用户测试结果
/// </summary>
public class TestResultPageResponseDto
{
    public Guid Id { get; set; }

    public Guid UserTestId { get; set; }

    public Guid TestId { get; set; }

    /// <summary>
    /// A yyyyMMdd number; pages sort by it.
    /// </summary>
    public int Date { get; set; }

    public List<TestResultItemDto> Result { get; set; }
}
