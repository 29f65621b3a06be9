// Stand-in for ABP's Volo.Abp.MultiTenancy package (not served here): only the members the task host calls.
using System;
using System.Threading;

namespace Volo.Abp.MultiTenancy;

/// <summary>
/// Keeps the tenant id per async flow, so each running job sees only its own tenant.
/// </summary>
public class CurrentTenant : ICurrentTenant
{
    private readonly AsyncLocal<Guid?> _id = new AsyncLocal<Guid?>();

    public Guid? Id => _id.Value;

    public IDisposable Change(Guid? id)
    {
        var previous = _id.Value;
        _id.Value = id;
        return new TenantScope(() => _id.Value = previous);
    }

    /// <summary>
    /// Restores the previous tenant on dispose.
    /// </summary>
    private sealed class TenantScope : IDisposable
    {
        private readonly Action _restore;

        public TenantScope(Action restore)
        {
            _restore = restore;
        }

        public void Dispose() => _restore();
    }
}
