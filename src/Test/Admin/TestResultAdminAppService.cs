/*
 * Pages a channel's stored test results straight from the repository query. Each row is projected
 * to a response that carries its JSON-read answers.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;
using QuaviNia.TaldeTia.AIStudy.Test.Interface;
using Volo.Abp.Application.Dtos;

namespace QuaviNia.TaldeTia.AIStudy.Test.Admin;

/// <summary>
/// 用户测试结果管理
/// </summary>
public class TestResultAdminAppService : ITestResultAdminAppService
{
    private readonly ITestResultRepository _testResultRepository;

    public TestResultAdminAppService(ITestResultRepository testResultRepository)
    {
        _testResultRepository = testResultRepository;
    }

    /// <summary>
    /// The channel's results with Date between StartDate and EndDate (a bound of 0 or less is not
    /// applied), by date, as 1-based pages of PageSize.
    /// </summary>
    public async Task<PagedResultDto<TestResultPageResponseDto>> GetPageAsync(TestResultPageRequestDto input)
    {
        // The filters compose on one queryable, so all of them run in the database as a single
        // query.
        var query = await _testResultRepository.GetQueryableAsync();

        query = query.Where(x => x.ChannelId == input.ChannelId);

        // Both bounds are inclusive: a row dated exactly StartDate or EndDate is kept.
        if (input.StartDate > 0)
            query = query.Where(x => x.Date >= input.StartDate);

        if (input.EndDate > 0)
            query = query.Where(x => x.Date <= input.EndDate);

        // Sorting by Id after Date makes the order total, so rows sharing a date do not shift
        // between pages. For example, PageIndex 3 with PageSize 20 skips 40 rows and takes rows 41
        // to 60.
        var items = await query.OrderBy(x => x.Date).ThenBy(x => x.Id)
            .Skip((input.PageIndex - 1) * input.PageSize)
            .Take(input.PageSize)
            .Select(x => new TestResultPageResponseDto
            {
                Id = x.Id,
                UserTestId = x.UserTestId,
                TestId = x.TestId,
                Date = x.Date,
                Result = x.Result
            })
            .ToListAsync();

        return new PagedResultDto<TestResultPageResponseDto> { Items = items };
    }
}
