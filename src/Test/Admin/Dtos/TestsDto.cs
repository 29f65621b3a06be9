/*
 * A test's completion mode and JSON-stored config, as returned by
 * TestsAdminAppService.SelectAsync.
 */
using System;
using QuaviNia.TaldeTia.AIStudy.Enum;
using QuaviNia.TaldeTia.AIStudy.Test.Dtos;

namespace QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;

/// <summary>
/// 测试
/// </summary>
public class TestsDto
{
    public Guid Id { get; set; }

    public CompleteType CompleteType { get; set; }

    public TestConfigDto Config { get; set; }
}
