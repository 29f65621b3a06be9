// Stand-in for ABP's Volo.Abp.Ddd.Application.Contracts package (not served here): only the members the task host calls.
using System.Collections.Generic;

namespace Volo.Abp.Application.Dtos;

/// <summary>
/// One page of items.
/// </summary>
public class PagedResultDto<T>
{
    public IReadOnlyList<T> Items { get; set; }
}
