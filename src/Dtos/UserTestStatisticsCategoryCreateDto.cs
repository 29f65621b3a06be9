/*
 * Carries tenant and channel identifiers plus an optional date with no time part.
 */
using System;

namespace QuaviNia.TaldeTia.AIStudy.Tasks.Dtos
{
    public class UserTestStatisticsCategoryCreateDto
    {
        public Guid TenantId { get; set; }
        public Guid ChannelId { get; set; }
        public DateOnly? DealDate { get; set; }

    }
}
