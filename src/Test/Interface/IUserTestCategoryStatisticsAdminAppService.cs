using System;
using System.Threading.Tasks;
using QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;

namespace QuaviNia.TaldeTia.AIStudy.Test.Interface;

/// <summary>
/// 用户类别日统计管理
/// </summary>
public interface IUserTestCategoryStatisticsAdminAppService
{
    /// <summary>
    /// 新增用户类别日统计，返回新行的Id
    /// </summary>
    Task<Guid> InsertAsync(UserTestCategoryStatisticsCreateDto input);
}
