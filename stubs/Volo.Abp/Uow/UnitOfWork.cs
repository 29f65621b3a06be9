// Stand-in for ABP's Volo.Abp.Uow package (not served here): only the members the task host calls.
using System;

namespace Volo.Abp.Uow;

/// <summary>
/// A unit of work begun by <see cref="UnitOfWorkManager"/>; disposing it ends it.
/// </summary>
public class UnitOfWork : IDisposable
{
    public void Dispose()
    {
    }
}
