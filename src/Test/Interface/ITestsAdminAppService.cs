using System;
using System.Threading.Tasks;
using QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;

namespace QuaviNia.TaldeTia.AIStudy.Test.Interface;

/// <summary>
/// 测试管理
/// </summary>
public interface ITestsAdminAppService
{
    /// <summary>
    /// 获取测试，不存在时为 null
    /// </summary>
    Task<TestsDto> SelectAsync(Guid id);
}
