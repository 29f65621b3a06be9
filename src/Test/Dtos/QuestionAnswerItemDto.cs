/*
 * One group's option ids, stored inside the question's JSON answer.
 */
using System;
using System.Collections.Generic;

namespace QuaviNia.TaldeTia.AIStudy.Test.Dtos;

/// <summary>
/// 一个答案组的选项
/// </summary>
public class QuestionAnswerItemDto
{
    public List<Guid> AnswerItems { get; set; }
}
