using System;
using Volo.Abp.Domain.Repositories;

namespace QuaviNia.TaldeTia.UserRelation.Baby;

/// <summary>
/// 宝宝档案仓储
/// </summary>
public interface IBabysRepository : IRepository<Babys, Guid>
{
}
