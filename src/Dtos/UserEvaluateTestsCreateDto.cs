/*
 * Carries tenant and channel identifiers plus an optional start time.
 */
using System;

namespace QuaviNia.TaldeTia.AIStudy.Tasks.Dtos;

public class UserEvaluateTestsCreateDto
{
    public Guid TenantId { get; set; }
    public Guid ChannelId { get; set; }
    public DateTime? StartTime { get; set; }
}
