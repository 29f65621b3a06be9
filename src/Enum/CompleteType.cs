namespace QuaviNia.TaldeTia.AIStudy.Enum;

/// <summary>
/// 测试完成方式
/// </summary>
public enum CompleteType
{
    /// <summary>
    /// 答完一题即结束
    /// </summary>
    CompleteOne = 1,

    /// <summary>
    /// 完成全部题目
    /// </summary>
    CompleteAll = 2
}
