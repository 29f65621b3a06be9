// Stand-in for ABP's Volo.Abp.Uow package (not served here): only the members the task host calls.
using System;

namespace Volo.Abp.Uow;

/// <summary>
/// Begins units of work. The jobs never complete theirs, so the repositories save each insert at
/// once and a unit of work holds nothing to commit or roll back.
/// </summary>
public class UnitOfWorkManager
{
    public IDisposable Begin(AbpUnitOfWorkOptions options = null, bool requiresNew = false)
    {
        return new UnitOfWork();
    }
}
