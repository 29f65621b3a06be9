/*
 * Reads one test by id and returns its completion mode and config in a TestsDto.
 */
using System;
using System.Threading.Tasks;
using QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;
using QuaviNia.TaldeTia.AIStudy.Test.Interface;

namespace QuaviNia.TaldeTia.AIStudy.Test.Admin;

/// <summary>
/// 测试管理
/// </summary>
public class TestsAdminAppService : ITestsAdminAppService
{
    private readonly ITestsRepository _testsRepository;

    public TestsAdminAppService(ITestsRepository testsRepository)
    {
        _testsRepository = testsRepository;
    }

    public async Task<TestsDto> SelectAsync(Guid id)
    {
        var test = await _testsRepository.FirstOrDefaultAsync(x => x.Id == id);

        // An unknown id returns null rather than throwing, so callers check for null before
        // reading Config.
        if (test == null)
            return null;

        return new TestsDto
        {
            Id = test.Id,
            CompleteType = test.CompleteType,
            Config = test.Config
        };
    }
}
