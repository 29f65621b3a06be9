using System;
using Volo.Abp.Domain.Repositories;

namespace QuaviNia.TaldeTia.AIStudy.Test;

/// <summary>
/// 用户测试仓储
/// </summary>
public interface IUserTestsRepository : IRepository<UserTests, Guid>
{
}
