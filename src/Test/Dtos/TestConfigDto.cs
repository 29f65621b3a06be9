namespace QuaviNia.TaldeTia.AIStudy.Test.Dtos;

/// <summary>
/// 测试配置
/// </summary>
public class TestConfigDto
{
    /// <summary>
    /// 最长作答时间（秒），熟练度计算的基础时间
    /// </summary>
    public int MaxTime { get; set; }
}
