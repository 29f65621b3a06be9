/*
 * A question's id with its JSON-stored answer, as listed for a test.
 */
using System;
using QuaviNia.TaldeTia.AIStudy.Test.Dtos;

namespace QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;

/// <summary>
/// 测试题目
/// </summary>
public class QuestionsListDto
{
    public Guid Id { get; set; }

    public QuestionAnswerDto Answer { get; set; }
}
