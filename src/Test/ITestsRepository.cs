using System;
using Volo.Abp.Domain.Repositories;

namespace QuaviNia.TaldeTia.AIStudy.Test;

/// <summary>
/// 测试仓储
/// </summary>
public interface ITestsRepository : IRepository<Tests, Guid>
{
}
