namespace QuaviNia.TaldeTia.AIStudy.Enum;

/// <summary>
/// 题目答案组类型
/// </summary>
public enum QuestionAnswerGroupType
{
    /// <summary>
    /// 全对即对：用户答案须与某一答案组相同
    /// </summary>
    CorrectOrder = 1,

    /// <summary>
    /// 精确匹配：用户答案与全部答案组依次相接比较
    /// </summary>
    ExactMatch = 2
}
