// Stand-in for ABP's Volo.Abp.Ddd.Domain package (not served here): only the members the task host calls.
namespace Volo.Abp.Domain.Entities;

/// <summary>
/// An entity with a key.
/// </summary>
public abstract class Entity<TKey>
{
    public TKey Id { get; set; }
}
