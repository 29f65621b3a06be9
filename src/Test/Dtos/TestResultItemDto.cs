using System;
using System.Collections.Generic;

namespace QuaviNia.TaldeTia.AIStudy.Test.Dtos;

/// <summary>
/// 用户对一道题的作答
/// </summary>
public class TestResultItemDto
{
    /// <summary>
    /// 题目Id
    /// </summary>
    public Guid Id { get; set; }

    public List<Guid> AnswerItems { get; set; }

    /// <summary>
    /// 尝试次数
    /// </summary>
    public int TryTimes { get; set; }

    /// <summary>
    /// 用时（秒）
    /// </summary>
    public double UsedTime { get; set; }
}
