/*
 * Three comparison modes with explicit values 1 to 3, so 0 matches none.
 */
namespace QuaviNia.TaldeTia.AIStudy.Enum;

/// <summary>
/// 题目答案比较方式
/// </summary>
public enum QuestionAnswerType
{
    TheSameSelection = 1,

    TheSameOrderSelection = 2,

    TheSameOneQuestionMultipleSelection = 3
}
