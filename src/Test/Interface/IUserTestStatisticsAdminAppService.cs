using System;
using System.Threading.Tasks;
using QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;

namespace QuaviNia.TaldeTia.AIStudy.Test.Interface;

/// <summary>
/// 用户测试统计管理
/// </summary>
public interface IUserTestStatisticsAdminAppService
{
    /// <summary>
    /// 新增用户测试统计，返回新行的Id
    /// </summary>
    Task<Guid> InsertAsync(UserTestStatisticsCreateDto input);
}
