using System;
using Volo.Abp.Domain.Repositories;

namespace QuaviNia.TaldeTia.AIStudy.Test;

/// <summary>
/// 用户测试结果仓储
/// </summary>
public interface ITestResultRepository : IRepository<TestResult, Guid>
{
}
