// Stand-in for ABP's Volo.Abp.MultiTenancy package (not served here): only the members the task host calls.
using System;

namespace Volo.Abp.MultiTenancy;

/// <summary>
/// The tenant that repositories read and write for.
/// </summary>
public interface ICurrentTenant
{
    Guid? Id { get; }

    /// <summary>
    /// Switches to the given tenant until the returned handle is disposed.
    /// </summary>
    IDisposable Change(Guid? id);
}
