// Stand-in for ABP's Volo.Abp.Uow package (not served here): only the members the task host calls.
namespace Volo.Abp.Uow;

/// <summary>
/// Options of a unit of work; the jobs pass the defaults.
/// </summary>
public class AbpUnitOfWorkOptions
{
}
