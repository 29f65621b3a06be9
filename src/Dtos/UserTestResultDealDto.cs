/*
 * Carries tenant and channel identifiers with start and end dates held as integers.
 */
using System;

namespace QuaviNia.TaldeTia.AIStudy.Tasks.Dtos;

public class UserTestResultDealDto
{
    public Guid TenantId { get; set; }
    public Guid ChannelId { get; set; }
    public int StartDate { get; set; }
    public int EndDate { get; set; }
}
