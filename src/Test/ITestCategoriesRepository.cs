using System;
using Volo.Abp.Domain.Repositories;

namespace QuaviNia.TaldeTia.AIStudy.Test;

/// <summary>
/// 测试类别仓储
/// </summary>
public interface ITestCategoriesRepository : IRepository<TestCategories, Guid>
{
}
