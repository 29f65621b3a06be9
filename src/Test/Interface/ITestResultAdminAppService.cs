using System.Threading.Tasks;
using QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.TaldeTia.AIStudy.Test.Interface;

/// <summary>
/// 用户测试结果管理
/// </summary>
public interface ITestResultAdminAppService
{
    /// <summary>
    /// 分页获取渠道的用户测试结果
    /// </summary>
    Task<PagedResultDto<TestResultPageResponseDto>> GetPageAsync(TestResultPageRequestDto input);
}
