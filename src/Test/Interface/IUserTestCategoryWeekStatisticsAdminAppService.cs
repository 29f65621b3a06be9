using System;
using System.Threading.Tasks;
using QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;

namespace QuaviNia.TaldeTia.AIStudy.Test.Interface;

/// <summary>
/// 用户类别周统计管理
/// </summary>
public interface IUserTestCategoryWeekStatisticsAdminAppService
{
    /// <summary>
    /// 新增用户类别周统计，返回新行的Id
    /// </summary>
    Task<Guid> InsertAsync(UserTestCategoryWeekStatisticsCreateDto input);
}
