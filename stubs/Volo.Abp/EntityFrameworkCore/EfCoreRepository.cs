// Stand-in for ABP's Volo.Abp.EntityFrameworkCore package (not served here): only the members the task host calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.MultiTenancy;

namespace Volo.Abp.EntityFrameworkCore;

/// <summary>
/// A repository over an EF Core context. Rows of <see cref="IMultiTenant"/> entities are read
/// only for the current tenant and inserted with its id.
/// </summary>
public class EfCoreRepository<TDbContext, TEntity, TKey> : IRepository<TEntity, TKey>
    where TDbContext : DbContext
    where TEntity : Entity<TKey>
{
    private static readonly bool IsMultiTenant = typeof(IMultiTenant).IsAssignableFrom(typeof(TEntity));

    private readonly TDbContext _dbContext;

    private readonly ICurrentTenant _currentTenant;

    public EfCoreRepository(TDbContext dbContext, ICurrentTenant currentTenant)
    {
        _dbContext = dbContext;
        _currentTenant = currentTenant;
    }

    public Task<IQueryable<TEntity>> GetQueryableAsync()
    {
        IQueryable<TEntity> query = _dbContext.Set<TEntity>();
        // This stub always filters by tenant, whereas ABP's tenant filter can be switched off.
        if (IsMultiTenant)
        {
            var tenantId = _currentTenant.Id;
            query = query.Where(x => EF.Property<Guid?>(x, nameof(IMultiTenant.TenantId)) == tenantId);
        }

        return Task.FromResult(query);
    }

    public async Task<List<TEntity>> GetListAsync()
    {
        return await (await GetQueryableAsync()).ToListAsync();
    }

    public async Task<List<TEntity>> GetListAsync(Expression<Func<TEntity, bool>> predicate)
    {
        return await (await GetQueryableAsync()).Where(predicate).ToListAsync();
    }

    public async Task<TEntity> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate)
    {
        return await (await GetQueryableAsync()).FirstOrDefaultAsync(predicate);
    }

    public async Task<TEntity> InsertAsync(TEntity entity)
    {
        var entry = _dbContext.Add(entity);
        if (IsMultiTenant)
        {
            entry.Property(nameof(IMultiTenant.TenantId)).CurrentValue = _currentTenant.Id;
        }

        // This stub always saves at once, whereas ABP's InsertAsync saves only when autoSave is
        // true or the unit of work completes.
        await _dbContext.SaveChangesAsync();
        return entity;
    }
}
