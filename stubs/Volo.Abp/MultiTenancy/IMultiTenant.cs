// Stand-in for ABP's Volo.Abp.MultiTenancy package (not served here): only the members the task host calls.
using System;

namespace Volo.Abp.MultiTenancy;

/// <summary>
/// An entity whose rows belong to one tenant.
/// </summary>
public interface IMultiTenant
{
    Guid? TenantId { get; }
}
