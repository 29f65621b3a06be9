/*
 * Builds weekly answer statistics as a Quartz job that cannot run concurrently. Execute reads
 * tenant, channel and an optional deal date from the job parameter into the shared args field,
 * switches the current tenant, then pages through the previous week's test results. Each result is
 * looked up with its test and question list and routed by the test's completion type. A
 * single-question test yields one statistics row from its first answer. An all-questions test
 * yields one row whose percent and rating are averaged over every answered question. Rows are
 * written through the statistics admin service, with proficiency from CalculateProficiency.
 */
using QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;
using QuaviNia.TaldeTia.AIStudy.Test.Dtos;

using Microsoft.Extensions.Logging;
using Quartz;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.EntityFrameworkCore;

using Volo.Abp.MultiTenancy;
using Volo.Abp.Uow;
using QuaviNia.TaldeTia.AIStudy.Tasks.Dtos;
using QuaviNia.TaldeTia.AIStudy.Test;
using QuaviNia.TaldeTia.AIStudy.VipCard;
using QuaviNia.TaldeTia.Site.Site;
using QuaviNia.TaldeTia.Common.ComponentModel;
using QuaviNia.TaldeTia.AIStudy.Test.Interface;
using QuaviNia.TaldeTia.AIStudy.Helper;

namespace QuaviNia.TaldeTia.AIStudy.Tasks.Job;

/// <summary>
/// 用户测试题目结果处理
/// </summary>
[Remark(Description = "用户测试题目结果处理")]
[DisallowConcurrentExecution]
public class UserTestStatisticsCategoryCreateJob : IJob
{
    private readonly ILogger<UserTestStatisticsCategoryCreateJob> _logger;
    private readonly ICurrentTenant _currentTenant;
    private readonly UnitOfWorkManager _unitOfWorkManager;
    private readonly IPasswordCardsRepository _passwordCardsRepository;
    private readonly IUserTestsRepository _userTestsRepository;
    private readonly ITestCategoriesRepository _testCategoriesRepository;
    private readonly ITestsRepository _testsRepository;
    private readonly ICategoriesRepository _categoriesRepository;
    private readonly ITestResultRepository _testResultRepository;
    /// <summary>
    /// Source of the paged weekly test results read in UserTestStatisticsCategoryDeal.
    /// </summary>
    private readonly ITestResultAdminAppService _testResultAdminAppService;
    private readonly IQuestionsAdminAppService _questionsAdminAppService;
    private readonly ITestsAdminAppService _testsAdminAppService;
    private readonly IUserTestStatisticsRepository _userTestStatisticsRepository;
    /// <summary>
    /// Writes every statistics row produced by the two per-result handlers.
    /// </summary>
    private readonly IUserTestStatisticsAdminAppService _userTestStatisticsAdminAppService;


    /// <summary>
    /// Run settings shared by Execute and the processing methods. Execute replaces it from the job
    /// parameter when one is given; otherwise the defaults of a fresh DTO are used, including its
    /// TenantId and ChannelId.
    /// </summary>
    private UserTestStatisticsCategoryCreateDto args = new UserTestStatisticsCategoryCreateDto();

    #region 熟练度计算
    /// <summary>
    /// 秒的每次尝试的增加值
    /// </summary>
    private const double AttemptWeight = 1.5d;

    /// <summary>
    /// 时间权重
    /// </summary>
    private const double TimeWeight = 1.2d;

    /// <summary>
    /// 题目熟练度
    /// </summary>
    /// <param name="attempts">尝试次数</param>
    /// <param name="timeUsed">用时</param>
    /// <param name="baseTime">基础秒数</param>
    /// <param name="isCorrect">是否正确</param>
    /// <returns></returns>
    public static double CalculateProficiency(bool isCorrect, int attempts, double timeUsed, double baseTime)
    {

        // A wrong answer returns 0 before any check, so a bad baseTime or attempts only throws for
        // a correct answer. For a correct answer the result is 0.5 raised to the total decay.
        // Example: 2 attempts and 30 s against a 60 s base give 1.5·1 + 1.2·0.5 = 2.1, and 0.5^2.1
        // ≈ 0.233. A first try in zero time gives 0.5^0 = 1.
        if (!isCorrect)
            return 0.0d;
        // baseTime is the divisor of timeUsed below, so it must be positive. Callers here pass the
        // test's Config.MaxTime.
        if (baseTime <= 0)
        {
            throw new ArgumentException("baseTime must be greater than 0", nameof(baseTime));
        }
        // The first attempt carries no decay, so attempts is counted from 1.
        if (attempts < 1)
        {
            throw new ArgumentException("attempts must be at least 1", nameof(attempts));
        }
        // 尝试次数带来的衰减，第一次尝试不考虑
        double attemptDecay = AttemptWeight * (attempts - 1);
        // 用时带来的衰减，用时越多衰减越大
        double timeDecay = TimeWeight * (timeUsed / baseTime);
        // 总衰减
        double totalDecay = attemptDecay + timeDecay;
        // 计算熟练度
        return Math.Pow(0.5, totalDecay);
    }

    /// <summary>
    /// 题目熟练度
    /// </summary>
    /// <param name="attempts">尝试次数</param>
    /// <param name="timeUsed">用时</param>
    /// <param name="baseTime">基础秒数</param>
    /// <param name="isCorrect">是否正确</param>
    /// <param name="attemptWeight">秒的每次尝试的增加值</param>
    /// <param name="timeWeight">时间权重</param>
    /// <returns></returns>
    public static double CalculateProficiencyWithWeights(bool isCorrect, int attempts, double timeUsed, double baseTime, double attemptWeight, double timeWeight)
    {

        // Same formula as CalculateProficiency, with both weights supplied by the caller. Passing
        // 1.5 and 1.2 reproduces CalculateProficiency exactly.
        if (!isCorrect)
            return 0.0d;
        if (baseTime <= 0)
        {
            throw new ArgumentException("baseTime must be greater than 0", nameof(baseTime));
        }
        if (attempts < 1)
        {
            throw new ArgumentException("attempts must be at least 1", nameof(attempts));
        }
        // 尝试次数带来的衰减，第一次尝试不考虑
        double attemptDecay = attemptWeight * (attempts - 1);
        // 用时带来的衰减，用时越多衰减越大
        double timeDecay = timeWeight * (timeUsed / baseTime);
        // 总衰减
        double totalDecay = attemptDecay + timeDecay;
        // 计算熟练度
        return Math.Pow(0.5, totalDecay);
    }

    #endregion

    /// <summary>
    /// All dependencies come from the container; the constructor only stores them.
    /// </summary>
    public UserTestStatisticsCategoryCreateJob(ILogger<UserTestStatisticsCategoryCreateJob> logger
        , ICurrentTenant currentTenant
        , UnitOfWorkManager unitOfWorkManager
        , IPasswordCardsRepository passwordCardsRepository
        , IUserTestsRepository userTestsRepository
        , ITestCategoriesRepository testCategoriesRepository
        , ITestsRepository testsRepository
        , ICategoriesRepository categoriesRepository
        , ITestResultRepository testResultRepository,
        ITestResultAdminAppService testResultAdminAppService,
        IQuestionsAdminAppService questionsAdminAppService,
        ITestsAdminAppService testsAdminAppService,
        IUserTestStatisticsRepository userTestStatisticsRepository,
        IUserTestStatisticsAdminAppService userTestStatisticsAdminAppService
    )
    {
        _logger = logger;
        _currentTenant = currentTenant;
        _unitOfWorkManager = unitOfWorkManager;
        _passwordCardsRepository = passwordCardsRepository;
        _userTestsRepository = userTestsRepository;
        _testCategoriesRepository = testCategoriesRepository;
        _testsRepository = testsRepository;
        _categoriesRepository = categoriesRepository;
        _testResultRepository = testResultRepository;

        _testResultAdminAppService = testResultAdminAppService;
        _questionsAdminAppService = questionsAdminAppService;
        _testsAdminAppService = testsAdminAppService;

        _userTestStatisticsRepository = userTestStatisticsRepository;
        _userTestStatisticsAdminAppService = userTestStatisticsAdminAppService;
    }
    /// <summary>
    /// Quartz entry point. Every exception is logged here and not rethrown, so the scheduler sees
    /// each run as finished.
    /// </summary>
    public async Task Execute(IJobExecutionContext context)
    {
        try
        {
            _logger.LogInformation("-----用户测试题目结果处理开始！");

            // The parameter is a JSON string stored under "JobParam" in the job's data map. A null
            // value makes ToString throw, and the catch below logs it.
            var jobParam = context.JobDetail.JobDataMap["JobParam"].ToString();
            if (!string.IsNullOrEmpty(jobParam))
            {
                // Deserialized fields replace the whole args instance, so any setting absent from
                // the JSON takes the DTO's default.
                args = QuaviNia.TaldeTia.Helper.JsonHelper.Deserialize<UserTestStatisticsCategoryCreateDto>(jobParam);
            }

            // Repository and service calls that follow run under this tenant. It must be set
            // before UserTestStatisticsCategoryDeal runs.
            _currentTenant.Change(args.TenantId);

            await UserTestStatisticsCategoryDeal();

            _logger.LogInformation("-----用户测试题目结果处理结束！");
        }
        catch (Exception e)
        {
            _logger.LogError(e, "-----用户测试题目结果处理错误！");
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// Reads one week of results in pages of 100 inside a single unit of work. Each item goes to
    /// UserTestResultSignalDeal. An exception from any item is caught below and ends the whole run,
    /// so later items and pages are skipped.
    /// </summary>
    public async Task UserTestStatisticsCategoryDeal()
    {
        try
        {
            using (_unitOfWorkManager.Begin())
            {
                // Both bounds are computed from the week before DealDate's week, or before
                // today's when DealDate is not set.
                // 获取上一周的日期
                DateTime now = args.DealDate?.ToDateTime(TimeOnly.MinValue) ?? DateTime.Now;
                // DayOfWeek counts Sunday as 0, so (DayOfWeek + 6) % 7 days go back to this
                // week's Monday and 7 more to the previous week's Monday, on a Sunday as well.
                DateTime lastWeekMonday = now.AddDays(-(((int)now.DayOfWeek + 6) % 7) - 7);
                // Adding 6 days to the Monday gives the Sunday of that same week, so the range
                // covers seven days.
                DateTime lastWeekSunday = lastWeekMonday.AddDays(6);

                // Formatting as yyyyMMdd gives an eight-digit integer whose numeric order matches
                // calendar order. This is the form the page request expects for StartDate and
                // EndDate.
                int startDate = int.Parse(lastWeekMonday.ToString("yyyyMMdd"));
                int endDate = int.Parse(lastWeekSunday.ToString("yyyyMMdd"));

                // Page numbers start at 1 and advance by one full page of 100 each loop.
                var pageIndex = 1;
                bool hasMoreData = true;
                while (hasMoreData)
                {

                    //分页获取用户做题的结果
                    var results = await _testResultAdminAppService.GetPageAsync(new TestResultPageRequestDto()
                    {
                        ChannelId = args.ChannelId,
                        EndDate = endDate,
                        StartDate = startDate,
                        PageIndex = pageIndex,
                        PageSize = 100
                    });

                    // A null response or an empty page ends the loop at once, before any item is
                    // processed.
                    if (results == null || !results.Items.Any())
                    {
                        hasMoreData = false;
                        break;
                    }

                    // Items are handled one at a time and awaited in order, so statistics rows are
                    // inserted sequentially.
                    foreach (var item in results.Items)
                    {
                        //处理单个用户测试题目的结果
                        await UserTestResultSignalDeal(item);
                    }
                    //检查是否还有更多数据
                    if (results.Items.Count < 100)
                    {
                        // A page shorter than 100 must be the last, so no further request is made.
                        // Exactly 100 items always triggers one more request, which may come back
                        // empty.
                        hasMoreData = false;
                    }
                    else
                    {
                        // Only a full page advances the index.
                        pageIndex++;
                    }
                }

            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, "-----合单状态处理异常！");
        }
    }

    /// <summary>
    /// 处理单个用户测试题目的结果
    /// </summary>
    /// <param name="testResults"></param>
    /// <returns></returns>
    public async Task UserTestResultSignalDeal(TestResultPageResponseDto testResults)
    {
        // A result is skipped, with nothing written, when it is null, has no answers, or its test
        // or question list cannot be found.
        if (testResults == null)
        {
            return;
        }


        var results = testResults.Result;
        if (results == null || !results.Any())
        {
            return;
        }

        // The test supplies CompleteType for routing and Config.MaxTime as the proficiency base
        // time.
        var test = await _testsAdminAppService.SelectAsync(testResults.TestId);
        if (test == null)
        {
            return;
        }
        //获取测试的题目
        var questions = await _questionsAdminAppService.GetTestQuestionsList(testResults.TestId);
        if (questions == null || !questions.Any())
        {
            return;
        }

        // Any CompleteType other than the two listed writes no row.
        switch (test.CompleteType)
        {
            case Enum.CompleteType.CompleteOne:
                await UserTestResultSignalDealCompleteOne(testResults, test, questions);
                break;
            case Enum.CompleteType.CompleteAll:
                await UsetTestResultSignalDealAllQuestions(testResults, test, questions);
                break;
        }
    }

    /// <summary>
    /// 随机做对一道题
    /// </summary>
    /// <param name="testResults"></param>
    public async Task UserTestResultSignalDealCompleteOne(TestResultPageResponseDto testResults, TestsDto test, List<QuestionsListDto> questionsList)
    {

        // Only the first answer is graded; any further answers in the result are ignored.
        var result = testResults.Result.FirstOrDefault();
        if (result == null)
        {
            return;
        }

        // An answer whose Id matches no question writes nothing.
        var answer = questionsList.FirstOrDefault(x => x.Id == result.Id);
        if (answer == null)
        {
            return;
        }
        // The answer key becomes a list of Guid lists, one list per entry in Answer.Answers, kept
        // in the stored order. Each comparison helper below checks the user's AnswerItems against
        // it.
        var answerIds = new List<List<Guid>>();
        foreach (var a in answer.Answer.Answers)
        {
            answerIds.Add(a.AnswerItems);
        }

        // Grading depends on both the group type and the answer type. The same AnswerType value
        // maps to a different helper under each group type, and combinations not listed insert no
        // row.
        switch (answer.Answer.Type)
        {

            // Under CorrectOrder, the three answer types use AreEquivalent, AreSameWithInnerOrder
            // and AreEquivalentWithCounts.
            case Enum.QuestionAnswerGroupType.CorrectOrder:
                {
                    switch (answer.Answer.AnswerType)
                    {
                        //多选全部匹配
                        case Enum.QuestionAnswerType.TheSameSelection:
                            {
                                // The helper yields a single right-or-wrong flag. It drives
                                // CorrectPercent, set to 100 or 0, and whether the proficiency can
                                // be above 0.
                                var isRight = answerIds.AreEquivalent(result.AnswerItems);
                                // TryTimes and UsedTime come from the answer, and MaxTime from the
                                // test config. A MaxTime of 0 or less with a right answer throws
                                // and stops the whole run.
                                var score = CalculateProficiency(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime);

                                // Exactly one row is written for the result, tied to its
                                // UserTestId and dated with the result's Date.
                                var userTestStatistics = await _userTestStatisticsAdminAppService.InsertAsync(new UserTestStatisticsCreateDto()
                                {
                                    CorrectPercent = isRight ? 100 : 0,
                                    Date = testResults.Date,
                                    IsRight = isRight,
                                    TotalRating = score,
                                    UserTestId = testResults.UserTestId
                                });

                                break;
                            }
                        //连续匹配（顺序有关）
                        case Enum.QuestionAnswerType.TheSameOrderSelection:
                            {
                                // The same 100-or-0 percent and row layout as the case above, with
                                // only the comparison helper changed.
                                var isRight = answerIds.AreSameWithInnerOrder(result.AnswerItems);
                                var score = CalculateProficiency(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime);

                                var userTestStatistics = await _userTestStatisticsAdminAppService.InsertAsync(new UserTestStatisticsCreateDto()
                                {
                                    CorrectPercent = isRight ? 100 : 0,
                                    Date = testResults.Date,
                                    IsRight = isRight,
                                    TotalRating = score,
                                    UserTestId = testResults.UserTestId
                                });
                                break;
                            }
                        //多选任意匹配
                        case Enum.QuestionAnswerType.TheSameOneQuestionMultipleSelection:
                            {
                                // The same pattern again, using the counting comparison for this
                                // answer type.
                                var isRight = answerIds.AreEquivalentWithCounts(result.AnswerItems);
                                var score = CalculateProficiency(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime);

                                var userTestStatistics = await _userTestStatisticsAdminAppService.InsertAsync(new UserTestStatisticsCreateDto()
                                {
                                    CorrectPercent = isRight ? 100 : 0,
                                    Date = testResults.Date,
                                    IsRight = isRight,
                                    TotalRating = score,
                                    UserTestId = testResults.UserTestId
                                });
                                break;
                            }
                    }
                    break;

                }
            // Under ExactMatch, the same three answer types use AreSameInOrder, AreIdentical and
            // AreSameByCount instead.
            case Enum.QuestionAnswerGroupType.ExactMatch:
                {
                    switch (answer.Answer.AnswerType)
                    {
                        //排序题
                        case Enum.QuestionAnswerType.TheSameSelection:
                            {

                                // Like every ExactMatch case, the flag feeds the same insert
                                // pattern as the CorrectOrder cases.
                                var isRight = answerIds.AreSameInOrder(result.AnswerItems);
                                var score = CalculateProficiency(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime);

                                var userTestStatistics = await _userTestStatisticsAdminAppService.InsertAsync(new UserTestStatisticsCreateDto()
                                {
                                    CorrectPercent = isRight ? 100 : 0,
                                    Date = testResults.Date,
                                    IsRight = isRight,
                                    TotalRating = score,
                                    UserTestId = testResults.UserTestId
                                });

                                break;
                            }
                        //单选匹配
                        case Enum.QuestionAnswerType.TheSameOrderSelection:
                            {
                                // Identical-set comparison for this answer type, with the row
                                // built the same way.
                                var isRight = answerIds.AreIdentical(result.AnswerItems);
                                var score = CalculateProficiency(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime);

                                var userTestStatistics = await _userTestStatisticsAdminAppService.InsertAsync(new UserTestStatisticsCreateDto()
                                {
                                    CorrectPercent = isRight ? 100 : 0,
                                    Date = testResults.Date,
                                    IsRight = isRight,
                                    TotalRating = score,
                                    UserTestId = testResults.UserTestId
                                });

                                break;
                            }
                        //判断匹配
                        case Enum.QuestionAnswerType.TheSameOneQuestionMultipleSelection:
                            {
                                // Count-based comparison for this answer type, with the row built
                                // the same way.
                                var isRight = answerIds.AreSameByCount(result.AnswerItems);
                                var score = CalculateProficiency(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime);

                                var userTestStatistics = await _userTestStatisticsAdminAppService.InsertAsync(new UserTestStatisticsCreateDto()
                                {
                                    CorrectPercent = isRight ? 100 : 0,
                                    Date = testResults.Date,
                                    IsRight = isRight,
                                    TotalRating = score,
                                    UserTestId = testResults.UserTestId
                                });

                                break;
                            }

                    }
                    break;

                }
        }
    }

    /// <summary>
    /// 完成全部题目来通过
    /// </summary>
    /// <param name="testResults"></param>
    public async Task UsetTestResultSignalDealAllQuestions(TestResultPageResponseDto testResults, TestsDto test, List<QuestionsListDto> questionsList)
    {
        // Re-checks the answers so the method can be called directly, not only through
        // UserTestResultSignalDeal.
        var results = testResults.Result;
        if (results == null || !results.Any())
        {
            return;
        }

        //是否做对题目
        bool isAllRight = false;
        //做对数量
        int rightCount = 0;
        //总题数
        int count = 0;
        //总熟练度
        double totalRating = 0.0d;

        // The counters above add up every answered question, and one statistics row is inserted
        // for the whole test result after this loop.
        foreach (var result in results)
        {
            // An answer with no matching question is skipped. It adds to neither count nor
            // rightCount, so it does not lower the percent.
            var answer = questionsList.FirstOrDefault(x => x.Id == result.Id);
            if (answer == null)
            {
                continue;
            }
            // Rebuilt for each answer, because each question has its own key.
            var answerIds = new List<List<Guid>>();
            foreach (var a in answer.Answer.Answers)
            {
                answerIds.Add(a.AnswerItems);
            }

            // Uses the same group and answer type mapping to helpers as the single-question
            // handler. Here each graded answer updates the counters instead of writing its own
            // row.
            switch (answer.Answer.Type)
            {

                case Enum.QuestionAnswerGroupType.CorrectOrder:
                    {
                        switch (answer.Answer.AnswerType)
                        {
                            //多选全部匹配
                            case Enum.QuestionAnswerType.TheSameSelection:
                                {

                                    var isRight = answerIds.AreEquivalent(result.AnswerItems);

                                    var score = CalculateProficiency(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime);
                                    // isAllRight becomes true as soon as any one counted answer is
                                    // right, and stays true from then on.
                                    if (isRight)
                                    {
                                        rightCount++;
                                        isAllRight = true;
                                    }
                                    // A wrong answer adds 0, so it pulls the average rating down
                                    // while still counting toward the total.
                                    totalRating += score;

                                    // count includes right and wrong answers alike and is the
                                    // divisor for both the percent and the average rating.
                                    count++;
                                    break;
                                }
                            //连续匹配（顺序有关）
                            case Enum.QuestionAnswerType.TheSameOrderSelection:
                                {
                                    var isRight = answerIds.AreSameWithInnerOrder(result.AnswerItems);
                                    var score = CalculateProficiency(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime);
                                    if (isRight)
                                    {
                                        rightCount++;
                                        isAllRight = true;
                                    }
                                    totalRating += score;
                                    count++;
                                    break;
                                }
                            //多选任意匹配
                            case Enum.QuestionAnswerType.TheSameOneQuestionMultipleSelection:
                                {
                                    var isRight = answerIds.AreEquivalentWithCounts(result.AnswerItems);


                                    var score = CalculateProficiency(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime);
                                    if (isRight)
                                    {
                                        rightCount++;
                                        isAllRight = true;
                                    }
                                    totalRating += score;

                                    count++;
                                    break;
                                }
                        }
                        break;

                    }
                case Enum.QuestionAnswerGroupType.ExactMatch:
                    {
                        switch (answer.Answer.AnswerType)
                        {
                            //排序题
                            case Enum.QuestionAnswerType.TheSameSelection:
                                {

                                    // In the ExactMatch group the helpers differ, but the counter
                                    // updates are the same as above.
                                    var isRight = answerIds.AreSameInOrder(result.AnswerItems);

                                    var score = CalculateProficiency(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime);

                                    if (isRight)
                                    {
                                        rightCount++;
                                        isAllRight = true;
                                    }
                                    totalRating += score;
                                    count++;
                                    break;
                                }
                            //单选匹配
                            case Enum.QuestionAnswerType.TheSameOrderSelection:
                                {

                                    // Identical-set check; right answers add to rightCount and set
                                    // isAllRight.
                                    var isRight = answerIds.AreIdentical(result.AnswerItems);


                                    var score = CalculateProficiency(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime);
                                    if (isRight)
                                    {
                                        rightCount++;
                                        isAllRight = true;
                                    }
                                    totalRating += score;

                                    count++;
                                    break;
                                }
                            //判断匹配
                            case Enum.QuestionAnswerType.TheSameOneQuestionMultipleSelection:
                                {
                                    // Count-based check, accumulated the same way.
                                    var isRight = answerIds.AreSameByCount(result.AnswerItems);

                                    var score = CalculateProficiency(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime);
                                    if (isRight)
                                    {
                                        rightCount++;
                                        isAllRight = true;
                                    }
                                    totalRating += score;

                                    count++;
                                    break;
                                }

                        }
                        // Example totals: three counted answers rated 1, 0.233 and 0 with two
                        // right give 66.67 percent and an average rating of about 0.411.
                        break;

                    }
            }
        }

        // The percent is the share of counted answers that were right.
        var correctPercent = count == 0 ? 0 : ((double)rightCount) / count * 100;

        // An answer type not listed in the switches is not counted. With none counted the row
        // has percent 0, rating 0 and IsRight false.
        var userTestStatistics = await _userTestStatisticsAdminAppService.InsertAsync(new UserTestStatisticsCreateDto()
        {
            CorrectPercent = correctPercent,
            Date = testResults.Date,
            IsRight = isAllRight,
            TotalRating = count == 0 ? 0 : totalRating / count,
            UserTestId = testResults.UserTestId
        });
    }
}
