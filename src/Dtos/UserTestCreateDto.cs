/*
 * Carries tenant and channel identifiers with an optional parent category identifier.
 */
using System;

namespace QuaviNia.TaldeTia.AIStudy.Tasks.Dtos;

public class UserTestCreateDto
{
    public Guid TenantId { get; set; }
    public Guid ChannelId { get; set; }
    public Guid? ParentCategoryId { get; set; }
}
