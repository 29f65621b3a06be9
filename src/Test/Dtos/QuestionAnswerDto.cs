/*
 * The whole object is the Answer column of Questions, stored as JSON text.
 */
using System.Collections.Generic;
using QuaviNia.TaldeTia.AIStudy.Enum;

namespace QuaviNia.TaldeTia.AIStudy.Test.Dtos;

/// <summary>
/// 题目答案：答案组类型、比较方式与各答案组
/// </summary>
public class QuestionAnswerDto
{
    public QuestionAnswerGroupType Type { get; set; }

    public QuestionAnswerType AnswerType { get; set; }

    /// <summary>
    /// One entry per answer group.
    /// </summary>
    public List<QuestionAnswerItemDto> Answers { get; set; }
}
