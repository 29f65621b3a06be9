using System;
using Volo.Abp.Domain.Repositories;

namespace QuaviNia.TaldeTia.Site.Site;

/// <summary>
/// 类别仓储
/// </summary>
public interface ICategoriesRepository : IRepository<Categories, Guid>
{
}
