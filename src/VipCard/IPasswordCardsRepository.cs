using System;
using Volo.Abp.Domain.Repositories;

namespace QuaviNia.TaldeTia.AIStudy.VipCard;

/// <summary>
/// 密码卡仓储
/// </summary>
public interface IPasswordCardsRepository : IRepository<PasswordCards, Guid>
{
}
