/*
 * Turns raw test results for one channel and date range into three tiers of statistics: one score
 * row per user test, daily per-user per-category averages, and weekly per-user per-category
 * averages with a proficiency level. Execute reads the job parameter into the shared args field,
 * switches tenant, then calls the three stages in order. The first stage pages through results and
 * scores each one with CalculateProficiencyWithWeights. It also writes default start and end dates
 * into args, and the later stages parse those dates with ParseExact. Exceptions are logged, not
 * rethrown, so the scheduler sees every run as finished.
 */
using Microsoft.Extensions.Logging;
using Quartz;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Uow;
using QuaviNia.TaldeTia.AIStudy.Enum;
using QuaviNia.TaldeTia.AIStudy.Helper;
using QuaviNia.TaldeTia.AIStudy.Test;
using QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;
using QuaviNia.TaldeTia.AIStudy.Test.Interface;
using QuaviNia.TaldeTia.AIStudy.Tasks.Dtos;
using QuaviNia.TaldeTia.Common.ComponentModel;
using QuaviNia.TaldeTia.Common.Helper;
using QuaviNia.TaldeTia.Helper;
using QuaviNia.TaldeTia.UserRelation.Baby;

namespace QuaviNia.TaldeTia.AIStudy.Tasks.Job
{
    /// <summary>
    /// 用户测试题目处理
    /// </summary>
    [Remark(Description = "用户测试题目结果处理")]
    [DisallowConcurrentExecution]
    public class UserTestResultDealJob : IJob
    {
        private readonly ILogger<UserTestResultDealJob> _logger;

        private readonly ICurrentTenant _currentTenant;

        private readonly UnitOfWorkManager _unitOfWorkManager;

        private readonly ITestCategoriesRepository _testCategoriesRepository;

        private readonly ITestResultAdminAppService _testResultAdminAppService;

        private readonly IQuestionsAdminAppService _questionsAdminAppService;

        private readonly ITestsAdminAppService _testsAdminAppService;

        private readonly IUserTestStatisticsRepository _userTestStatisticsRepository;

        private readonly IUserTestStatisticsAdminAppService _userTestStatisticsAdminAppService;

        private readonly IUserTestCategoryStatisticsAdminAppService _userTestCategoryStatisticsAdminAppService;

        private readonly IUserTestCategoryStatisticsRepository _userTestCategoryStatisticsRepository;

        private readonly IUserTestCategoryWeekStatisticsAdminAppService _userTestCategoryWeekStatisticsAdminAppService;

        private readonly IBabysRepository _babysRepository;

        /// <summary>
        /// Shared by all stages. It starts as an empty DTO, so with no job parameter the tenant and
        /// channel keep the DTO's defaults, and StartDate and EndDate get default values in
        /// UserTestResultDeal.
        /// </summary>
        private UserTestResultDealDto args = new UserTestResultDealDto();

        /// <summary>
        /// Each extra attempt beyond the first adds 1.5 to the exponent in
        /// CalculateProficiencyWithWeights, which multiplies the score by 0.5^1.5, about 0.35.
        /// </summary>
        private double attemptWeight = 1.5;

        /// <summary>
        /// Scales the share of the time limit used. With a weight of 1, using the whole limit
        /// halves the score.
        /// </summary>
        private double timeWeight = 1;

        public UserTestResultDealJob(ILogger<UserTestResultDealJob> logger, ICurrentTenant currentTenant, UnitOfWorkManager unitOfWorkManager, ITestCategoriesRepository testCategoriesRepository, ITestResultAdminAppService testResultAdminAppService, IQuestionsAdminAppService questionsAdminAppService, ITestsAdminAppService testsAdminAppService, IUserTestStatisticsRepository userTestStatisticsRepository, IUserTestStatisticsAdminAppService userTestStatisticsAdminAppService, IUserTestCategoryStatisticsAdminAppService userTestCategoryStatisticsAdminAppService, IUserTestCategoryStatisticsRepository userTestCategoryStatisticsRepository, IUserTestCategoryWeekStatisticsAdminAppService userTestCategoryWeekStatisticsAdminAppService, IBabysRepository babysRepository)
        {
            _logger = logger;
            _currentTenant = currentTenant;
            _unitOfWorkManager = unitOfWorkManager;
            _testCategoriesRepository = testCategoriesRepository;
            _testResultAdminAppService = testResultAdminAppService;
            _questionsAdminAppService = questionsAdminAppService;
            _testsAdminAppService = testsAdminAppService;
            _userTestStatisticsRepository = userTestStatisticsRepository;
            _userTestStatisticsAdminAppService = userTestStatisticsAdminAppService;
            _userTestCategoryStatisticsAdminAppService = userTestCategoryStatisticsAdminAppService;
            _userTestCategoryStatisticsRepository = userTestCategoryStatisticsRepository;
            _userTestCategoryWeekStatisticsAdminAppService = userTestCategoryWeekStatisticsAdminAppService;
            _babysRepository = babysRepository;
        }

        /// <summary>
        /// job执行体
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public async Task Execute(IJobExecutionContext context)
        {
            // This catch covers the whole pipeline, so a failure in one stage skips the stages
            // after it but does not fail the Quartz job.
            try
            {
                _logger.LogInformation("-----用户测试题目结果处理开始！");

                var jobParam = context.JobDetail.JobDataMap["JobParam"].ToString();

                // An empty parameter leaves args as it was, either the field's initial DTO or
                // whatever the parameter set on this instance earlier.
                if (!string.IsNullOrEmpty(jobParam))
                {
                    args = jobParam.Deserialize<UserTestResultDealDto>();
                }

                // The tenant is switched before any repository call, so the ABP tenant filter
                // scopes every query and insert that follows to args.TenantId.
                _currentTenant.Change(args.TenantId);

                // Besides scoring, this call fills in args.StartDate and args.EndDate when they
                // are missing. The later stages parse those values as yyyyMMdd, so they depend on
                // this call running first.
                await UserTestResultDeal();

                // Daily category rows are built from the statistics inserted by the previous step,
                // and weekly rows average those daily rows, so the order of these calls matters.
                await UserTestStatisticsCategoryDeal();

                await UserTestStatisticsCategoryWeekDeal();

                _logger.LogInformation("-----用户测试题目结果处理结束！");
            }
            catch (Exception e)
            {
                // The error is only logged, so the scheduler does not see a failure and will not
                // refire the job for it.
                _logger.LogError(e, "-----用户测试题目结果处理错误！");
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// 用户测试题目结果处理
        /// </summary>
        /// <returns></returns>
        public async Task UserTestResultDeal()
        {
            try
            {
                // Opens a new unit of work that is separate from any ambient one, with the second
                // argument as requiresNew.
                using (var unit = _unitOfWorkManager.Begin(new AbpUnitOfWorkOptions(), true))
                {
                    // If either bound is missing or not positive, both are replaced: start becomes
                    // yesterday and end becomes today, both as yyyyMMdd integers. The change is
                    // written to args, so the daily and weekly stages use the same range.
                    if (args.StartDate <= 0 || args.EndDate <= 0)
                    {
                        args.StartDate = int.Parse(DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
                        args.EndDate = int.Parse(DateTime.Now.ToString("yyyyMMdd"));
                    }

                    // Every existing statistics row is loaded, not only those in the date range. A
                    // result whose UserTestId already has a row is skipped, so rerunning over the
                    // same days does not score a result twice.
                    var userTestStatsits = await _userTestStatisticsRepository.GetListAsync();
                    var userTestIds = userTestStatsits.Select(x => x.UserTestId).ToList();

                    // Pages are 1-based and hold 100 items. For example, 250 matching results give
                    // full pages 1 and 2, then page 3 has 50 items and ends the loop. With exactly
                    // 200 results, page 3 comes back empty and ends the loop at the earlier check.
                    int pageIndex = 1;
                    var hasMoreData = true;

                    while (hasMoreData)
                    {
                        var results = await _testResultAdminAppService.GetPageAsync(new TestResultPageRequestDto
                        {
                            ChannelId = args.ChannelId,
                            EndDate = args.EndDate,
                            StartDate = args.StartDate,
                            PageIndex = pageIndex,
                            PageSize = 100,
                        });

                        // A null page or an empty page ends the loop at once, so the short-page
                        // check below does not run.
                        if (results == null || !results.Items.Any())
                        {
                            hasMoreData = false;
                            break;
                        }

                        // The skip set is the snapshot taken before paging, so rows inserted
                        // during this run are not added to it.
                        foreach (var item in results.Items.Where(x => !userTestIds.Contains(x.UserTestId)))
                        {
                            // Each result is handled and awaited one at a time. That method
                            // catches its own exceptions, so one bad result does not stop the
                            // page.
                            await UserTestResultSignalDeal(item);
                        }

                        // A page shorter than the page size means the last page has been read.
                        if (results.Items.Count < 100)
                        {
                            hasMoreData = false;
                            break;
                        }

                        pageIndex++;
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "-----用户测试结果处理异常！");
            }
        }

        /// <summary>
        /// Loads the test and its questions for one result, then sends it to a scoring method
        /// chosen by the test's CompleteType. It returns quietly when the result has no answered
        /// items, when the test is not found, or when the test has no questions. A CompleteType
        /// other than the two handled values writes nothing.
        /// </summary>
        public async Task UserTestResultSignalDeal(TestResultPageResponseDto testResults)
        {
            try
            {
                if (testResults == null)
                    return;

                if (testResults.Result == null || !testResults.Result.Any())
                    return;

                // The test supplies CompleteType and Config.MaxTime, the base time for the time
                // penalty.
                var test = await _testsAdminAppService.SelectAsync(testResults.TestId);

                if (test == null)
                    return;

                // Answered items are later matched to these questions by Id.
                var questions = await _questionsAdminAppService.GetTestQuestionsList(testResults.TestId);

                if (questions == null || !questions.Any())
                    return;

                switch (test.CompleteType)
                {
                    case CompleteType.CompleteOne:
                        await UserTestResultSignalDealCompleteOne(testResults, test, questions);
                        break;
                    case CompleteType.CompleteAll:
                        await UsetTestResultSignalDealAllQuestions(testResults, test, questions);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged per result, so paging in UserTestResultDeal goes on with the
                // next item.
                _logger.LogError(ex, "-----用户测试结果处理异常！");
            }
        }

        /// <summary>
        /// 答完一题即结束
        /// </summary>
        /// <param name="testResults"></param>
        /// <param name="test"></param>
        /// <param name="questionsList"></param>
        /// <returns></returns>
        public async Task UserTestResultSignalDealCompleteOne(TestResultPageResponseDto testResults, TestsDto test, List<QuestionsListDto> questionsList)
        {
            // Only the first answered item is scored. Any further items in Result are ignored by
            // this path.
            var result = testResults.Result.FirstOrDefault();

            if (result == null)
                return;

            // The question is found by matching its Id to the answered item's Id. No match writes
            // no row.
            var answer = questionsList.FirstOrDefault(x => x.Id == result.Id);

            if (answer == null)
                return;

            // Each entry holds the item ids of one answer group of the question. These lists are
            // what the comparison helpers check the user's AnswerItems against.
            var answerIds = new List<List<Guid>>();

            foreach (var a in answer.Answer.Answers)
            {
                answerIds.Add(a.AnswerItems);
            }

            // The group type and the answer type together choose the comparison helper. A
            // combination not listed writes no statistics row for this result.
            switch (answer.Answer.Type)
            {
                //全对即对
                case QuestionAnswerGroupType.CorrectOrder:
                    switch (answer.Answer.AnswerType)
                    {
                        //不按顺序
                        case QuestionAnswerType.TheSameSelection:
                            {
                                var isRight = answerIds.AreEquivalent(result.AnswerItems);
                                // A wrong answer scores 0. A right one scores between 0 and 1 for
                                // a non-negative time, lower for more tries and a larger share of
                                // MaxTime used.
                                var score = CalculateProficiencyWithWeights(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime, attemptWeight, timeWeight);
                                // One row per result: CorrectPercent is 100 or 0, and TotalRating
                                // is the single question's score. Every case below writes the same
                                // shape and differs only in the comparison helper.
                                var userTestStatistics = await _userTestStatisticsAdminAppService.InsertAsync(new UserTestStatisticsCreateDto
                                {
                                    CorrectPercent = isRight ? 100 : 0,
                                    Date = testResults.Date,
                                    IsRight = isRight,
                                    TotalRating = score,
                                    UserTestId = testResults.UserTestId
                                });
                            }
                            break;
                        //按顺序
                        case QuestionAnswerType.TheSameOrderSelection:
                            {
                                var isRight = answerIds.AreSameWithInnerOrder(result.AnswerItems);
                                var score = CalculateProficiencyWithWeights(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime, attemptWeight, timeWeight);
                                var userTestStatistics = await _userTestStatisticsAdminAppService.InsertAsync(new UserTestStatisticsCreateDto
                                {
                                    CorrectPercent = isRight ? 100 : 0,
                                    Date = testResults.Date,
                                    IsRight = isRight,
                                    TotalRating = score,
                                    UserTestId = testResults.UserTestId
                                });
                            }
                            break;
                        //不按顺序--相同数量
                        case QuestionAnswerType.TheSameOneQuestionMultipleSelection:
                            {
                                var isRight = answerIds.AreEquivalentWithCounts(result.AnswerItems);
                                var score = CalculateProficiencyWithWeights(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime, attemptWeight, timeWeight);
                                var userTestStatistics = await _userTestStatisticsAdminAppService.InsertAsync(new UserTestStatisticsCreateDto
                                {
                                    CorrectPercent = isRight ? 100 : 0,
                                    Date = testResults.Date,
                                    IsRight = isRight,
                                    TotalRating = score,
                                    UserTestId = testResults.UserTestId
                                });
                            }
                            break;
                    }
                    break;
                //精确匹配
                case QuestionAnswerGroupType.ExactMatch:
                    switch (answer.Answer.AnswerType)
                    {
                        //按顺序
                        case QuestionAnswerType.TheSameSelection:
                            {
                                var isRight = answerIds.AreSameInOrder(result.AnswerItems);
                                var score = CalculateProficiencyWithWeights(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime, attemptWeight, timeWeight);
                                var userTestStatistics = await _userTestStatisticsAdminAppService.InsertAsync(new UserTestStatisticsCreateDto
                                {
                                    CorrectPercent = isRight ? 100 : 0,
                                    Date = testResults.Date,
                                    IsRight = isRight,
                                    TotalRating = score,
                                    UserTestId = testResults.UserTestId
                                });
                            }
                            break;
                        //不按顺序
                        case QuestionAnswerType.TheSameOrderSelection:
                            {
                                var isRight = answerIds.AreIdentical(result.AnswerItems);
                                var score = CalculateProficiencyWithWeights(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime, attemptWeight, timeWeight);
                                var userTestStatistics = await _userTestStatisticsAdminAppService.InsertAsync(new UserTestStatisticsCreateDto
                                {
                                    CorrectPercent = isRight ? 100 : 0,
                                    Date = testResults.Date,
                                    IsRight = isRight,
                                    TotalRating = score,
                                    UserTestId = testResults.UserTestId
                                });
                            }
                            break;
                        //相同数量
                        case QuestionAnswerType.TheSameOneQuestionMultipleSelection:
                            {
                                var isRight = answerIds.AreSameByCount(result.AnswerItems);
                                var score = CalculateProficiencyWithWeights(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime, attemptWeight, timeWeight);
                                var userTestStatistics = await _userTestStatisticsAdminAppService.InsertAsync(new UserTestStatisticsCreateDto
                                {
                                    CorrectPercent = isRight ? 100 : 0,
                                    Date = testResults.Date,
                                    IsRight = isRight,
                                    TotalRating = score,
                                    UserTestId = testResults.UserTestId
                                });
                            }
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// 判断逻辑更加具体
        /// </summary>
        /// <param name="testResults"></param>
        /// <param name="test"></param>
        /// <param name="questionsList"></param>
        /// <returns></returns>
        public async Task UsetTestResultSignalDealAllQuestions(TestResultPageResponseDto testResults, TestsDto test, List<QuestionsListDto> questionsList)
        {
            var results = testResults.Result;

            if (results == null || !results.Any())
                return;

            // This flag becomes true as soon as any one item is right, not only when every item is
            // right, and it becomes IsRight on the inserted row.
            var isAllRight = false;

            var rightCount = 0;
            var count = 0;

            // Holds the sum of the per-item scores. Wrong items add 0, so they lower the average
            // without being skipped.
            double totalRating = 0;

            // The counters above add up every answered question, and one statistics row is
            // inserted for the whole test result after the loop.
            foreach (var result in results)
            {
                // Unlike the single-question path, every answered item is matched and scored here.
                var answer = questionsList.FirstOrDefault(x => x.Id == result.Id);

                // An unmatched question is skipped; the other items are still counted.
                if (answer == null)
                    continue;

                var answerIds = new List<List<Guid>>();
                foreach (var a in answer.Answer.Answers)
                {
                    answerIds.Add(a.AnswerItems);
                }

                // As in the single-question path, the pair of group type and answer type picks the
                // comparison. Each case below adds to the same counters.
                switch (answer.Answer.Type)
                {
                    //全对即对
                    case QuestionAnswerGroupType.CorrectOrder:
                        switch (answer.Answer.AnswerType)
                        {
                            //不按顺序
                            case QuestionAnswerType.TheSameSelection:
                                {
                                    var isRight = answerIds.AreEquivalent(result.AnswerItems);
                                    var score = CalculateProficiencyWithWeights(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime, attemptWeight, timeWeight);

                                    // rightCount feeds CorrectPercent. count includes wrong items,
                                    // so a wrong item lowers both the percent and the average
                                    // rating.
                                    if (isRight)
                                    {
                                        rightCount++;
                                        isAllRight = true;
                                    }

                                    totalRating += score;

                                    count++;
                                }
                                break;
                            //按顺序
                            case QuestionAnswerType.TheSameOrderSelection:
                                {
                                    var isRight = answerIds.AreSameWithInnerOrder(result.AnswerItems);
                                    var score = CalculateProficiencyWithWeights(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime, attemptWeight, timeWeight);

                                    if (isRight)
                                    {
                                        rightCount++;
                                        isAllRight = true;
                                    }

                                    totalRating += score;

                                    count++;
                                }
                                break;
                            //不按顺序--相同数量
                            case QuestionAnswerType.TheSameOneQuestionMultipleSelection:
                                {
                                    var isRight = answerIds.AreEquivalentWithCounts(result.AnswerItems);
                                    var score = CalculateProficiencyWithWeights(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime, attemptWeight, timeWeight);

                                    if (isRight)
                                    {
                                        rightCount++;
                                        isAllRight = true;
                                    }

                                    totalRating += score;

                                    count++;
                                }
                                break;
                        }
                        break;
                    //精确匹配
                    case QuestionAnswerGroupType.ExactMatch:
                        switch (answer.Answer.AnswerType)
                        {
                            //按顺序
                            case QuestionAnswerType.TheSameSelection:
                                {
                                    var isRight = answerIds.AreSameInOrder(result.AnswerItems);
                                    var score = CalculateProficiencyWithWeights(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime, attemptWeight, timeWeight);

                                    if (isRight)
                                    {
                                        rightCount++;
                                        isAllRight = true;
                                    }

                                    totalRating += score;

                                    count++;
                                }
                                break;
                            //不按顺序
                            case QuestionAnswerType.TheSameOrderSelection:
                                {
                                    var isRight = answerIds.AreIdentical(result.AnswerItems);
                                    var score = CalculateProficiencyWithWeights(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime, attemptWeight, timeWeight);

                                    if (isRight)
                                    {
                                        rightCount++;
                                        isAllRight = true;
                                    }

                                    totalRating += score;

                                    count++;
                                }
                                break;
                            //相同数量
                            case QuestionAnswerType.TheSameOneQuestionMultipleSelection:
                                {
                                    var isRight = answerIds.AreSameByCount(result.AnswerItems);
                                    var score = CalculateProficiencyWithWeights(isRight, result.TryTimes, result.UsedTime, test.Config.MaxTime, attemptWeight, timeWeight);

                                    if (isRight)
                                    {
                                        rightCount++;
                                        isAllRight = true;
                                    }

                                    totalRating += score;

                                    count++;
                                }
                                break;
                        }
                        break;
                }
            }

            // An answer type not listed in the switches is not counted, so a result with none
            // counted gets percent 0 and rating 0.
            var correctPercent = count == 0 ? 0 : ((double)rightCount) / count * 100;

            // A single row is inserted for the whole test result, with the averaged rating rather
            // than per-question rows.
            var userTestStatistics = await _userTestStatisticsAdminAppService.InsertAsync(new UserTestStatisticsCreateDto
            {
                CorrectPercent = correctPercent,
                Date = testResults.Date,
                IsRight = isAllRight,
                TotalRating = count == 0 ? 0 : totalRating / count,
                UserTestId = testResults.UserTestId
            });
        }

        /// <summary>
        /// 计算结果
        /// </summary>
        /// <param name="isCorrect"></param>
        /// <param name="attempts"></param>
        /// <param name="timeUsed"></param>
        /// <param name="baseTime"></param>
        /// <returns></returns>
        public static double CalculateProficiencyWithWeights(bool isCorrect, int attempts, double timeUsed, double baseTime, double attemptWeight, double timeWeight)
        {
            // 如果回答错误，直接返回 0
            if (!isCorrect)
                return 0;

            // An attempt count below 1 is raised to 1, so zero or negative counts get no attempt
            // penalty instead of a bonus.
            if (attempts < 1)
                attempts = 1;

            // 尝试次数贡献
            double attemptContribution = attemptWeight * (attempts - 1);

            // 作答时间贡献
            double timeContribution = 0;
            // With no positive base time, time has no effect. This also avoids dividing by zero.
            if (baseTime > 0)
            {
                // For example, 30 seconds used against a 60-second limit with weight 1 gives 0.5.
                timeContribution = timeWeight * (timeUsed / baseTime);
            }

            // 总贡献
            double totalContribution = attemptContribution + timeContribution;

            // 计算熟悉度
            double familiarity = Math.Pow(0.5, totalContribution);

            // The result is 0.5 raised to the total contribution. For example, a second attempt
            // with weight 1.5 plus half the time limit gives 1.5 + 0.5 = 2, so the result is 0.25.
            // A first try taking no time gives 1.
            return familiarity;
        }

        /// <summary>
        /// 用户类别统计处理
        /// </summary>
        /// <returns></returns>
        public async Task UserTestStatisticsCategoryDeal()
        {
            // Opens another new unit of work for building the daily category rows.
            using (var unit = _unitOfWorkManager.Begin(new AbpUnitOfWorkOptions(), true))
            {
                // This relies on the earlier stage having set both bounds. An unset value of 0
                // would not parse as yyyyMMdd.
                var startDate = DateTime.ParseExact(args.StartDate.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);
                var endDate = DateTime.ParseExact(args.EndDate.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);

                // Each day from start to end is handled, both ends included. With the default
                // range that means yesterday and today.
                while (startDate <= endDate)
                {
                    var startDateInt = int.Parse(startDate.ToString("yyyyMMdd"));

                    // A fresh query is taken each day, so the channel and date filters do not pile
                    // up across iterations.
                    var query = await _userTestStatisticsRepository.GetQueryableAsync();

                    query = query.Where(x => x.ChannelId == args.ChannelId && x.Date == startDateInt);

                    // This runs the query and lists user ids for rows in the channel on that day.
                    // The next line removes duplicates, so each user is handled once per day.
                    var userIds = query.Select(x => x.UserId).ToList();

                    userIds = userIds.Distinct().ToList();

                    foreach (var userId in userIds)
                    {
                        await UserTestStatisticsCategoryDealSingalUser(userId, startDateInt);
                    }

                    startDate = startDate.AddDays(1);
                }
            }
        }

        /// <summary>
        /// 处理单用户的数据
        /// </summary>
        /// <returns></returns>
        public async Task UserTestStatisticsCategoryDealSingalUser(Guid userId, int startDateInt)
        {
            // This query filters by user and day only. The channel filter used to pick users is
            // not applied to the rows averaged here.
            var userTestStatistics = await _userTestStatisticsRepository.GetListAsync(x => x.UserId == userId && x.Date == startDateInt);

            if (userTestStatistics == null || !userTestStatistics.Any())
                return;

            var testIds = userTestStatistics.Select(x => x.TestId).ToList();

            if (testIds == null || !testIds.Any())
                return;

            // These are the category links of all tests the user has rows for that day. A test
            // with no link adds to no category.
            var testCategories = await _testCategoriesRepository.GetListAsync(x => testIds.Contains(x.TestId));

            if (testCategories == null || !testCategories.Any())
                return;

            // Each distinct category gets one daily row for this user and day.
            var categories = testCategories.DistinctBy(x => x.CategoryId).Select(x => x.CategoryId).ToList();

            if (categories == null || !categories.Any())
                return;

            foreach (var category in categories)
            {
                // Calls the overload that takes a category id, passing the day's rows and links so
                // nothing is read again.
                await UserTestStatisticsCategoryDealSingalUser(userId, category, userTestStatistics, testCategories, startDateInt);
            }
        }

        /// <summary>
        /// 处理单类别分类数据
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="categoryId"></param>
        /// <param name="userTestStatistics"></param>
        /// <param name="testCategories"></param>
        /// <returns></returns>
        public async Task UserTestStatisticsCategoryDealSingalUser(Guid userId, Guid categoryId, List<UserTestStatistics> userTestStatistics, List<TestCategories> testCategories, int startDateInt)
        {
            // This overload averages one user's daily rows for the tests linked to one category.
            var testCategoryList = testCategories.Where(x => x.CategoryId == categoryId).ToList();

            var testIds = testCategoryList.Select(x => x.TestId).ToList();

            // The list is never empty here: the category came from a link whose test is among this
            // user's rows, so Average below cannot fail on an empty set. A row whose test is in
            // several categories counts toward each of them.
            var categoryUserTestStatistics = userTestStatistics.Where(x => testIds.Contains(x.TestId)).ToList();

            // For example, three rows rated 1, 0.5 and 0 give 0.5, which GetLevel maps to
            // BeginnerMastered.
            var averageRating = categoryUserTestStatistics.Average(x => x.TotalRating);

            var level = await GetLevel(averageRating);

            // A new row is inserted each time this runs, with no check for an existing row for the
            // same user, category and day.
            var userTestCategoryStatistics = await _userTestCategoryStatisticsAdminAppService.InsertAsync(new UserTestCategoryStatisticsCreateDto
            {
                CategoryId = categoryId,
                ChannelId = args.ChannelId,
                Date = startDateInt,
                Level = level,
                TotalRating = averageRating,
                UserId = userId
            });
        }

        /// <summary>
        /// Maps an average score to a band. The upper bounds are inclusive: up to 0.5
        /// BeginnerMastered, up to 0.65 IntermediateUnmastered, up to 0.9 IntermediateMastered,
        /// above 0.9 Advanced. The method awaits nothing and finishes synchronously.
        /// </summary>
        public async Task<ProficiencyLevel> GetLevel(double averageRating)
        {
            // Stays the level for 0, for negatives and for NaN, because every comparison below is
            // false for those values.
            var level = ProficiencyLevel.BeginnerUnmastered;

            if (averageRating > 0 && averageRating <= 0.5)
            {
                level = ProficiencyLevel.BeginnerMastered;
            }
            else if (averageRating > 0.5 && averageRating <= 0.65)
            {
                level = ProficiencyLevel.IntermediateUnmastered;
            }
            else if (averageRating > 0.65 && averageRating <= 0.9)
            {
                level = ProficiencyLevel.IntermediateMastered;
            }
            else if (averageRating > 0.9)
            {
                level = ProficiencyLevel.Advanced;
            }

            return level;
        }

        /// <summary>
        /// 周类别处理
        /// </summary>
        /// <returns></returns>
        public async Task UserTestStatisticsCategoryWeekDeal()
        {
            // The loop walks week by week. yyyyMMdd integers sort in date order, so the integer
            // comparison against EndDate works across month and year boundaries.
            int startDateInt = args.StartDate;
            while (startDateInt <= args.EndDate)
            {
                var statrDate = DateTime.ParseExact(startDateInt.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);

                // DateTimeHelper supplies the Monday and the Sunday used as the week's bounds. The
                // window can reach outside the run's date range, so daily rows from earlier days
                // of the same week are included.
                var monday = DateTimeHelper.GetWeekDateTime(startDateInt, DayOfWeek.Monday);

                var mondayInt = int.Parse(monday.ToString("yyyyMMdd"));

                var sunday = DateTimeHelper.GetWeekDateTime(startDateInt, DayOfWeek.Sunday);

                var sundayInt = int.Parse(sunday.ToString("yyyyMMdd"));

                var endDate = DateTime.ParseExact(sundayInt.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);

                // The next pass starts the day after this week's Sunday, so each week is handled
                // once even when the range spans several days of it.
                statrDate = endDate.AddDays(1);
                startDateInt = int.Parse(statrDate.ToString("yyyyMMdd"));

                // The query reads the daily category rows written by the previous stage for this
                // week and channel.
                var categoryStatics = await _userTestCategoryStatisticsRepository.GetListAsync(x => x.Date >= mondayInt && x.Date <= sundayInt && x.ChannelId == args.ChannelId);

                // A null list ends the whole stage, not just this week. An empty list just leads
                // to no users.
                if (categoryStatics == null)
                    return;

                // Each user with any daily row in the week is handled once.
                var userIds = categoryStatics.Select(x => x.UserId).ToList().Distinct().ToList();

                foreach (var userId in userIds)
                {
                    await UserTestStatisticsCategoryWeekSignalUserDeal(categoryStatics, userId, mondayInt, sundayInt);
                }
            }
        }

        public async Task UserTestStatisticsCategoryWeekSignalUserDeal(List<UserTestCategoryStatistics> categoryStatics, Guid userId, int startDate, int endDate)
        {
            // The week's rows are narrowed to this user and then grouped by category, one weekly
            // row per category.
            var userCategoryStatics = categoryStatics.Where(x => x.UserId == userId).ToList();

            var categoryIds = userCategoryStatics.Select(x => x.CategoryId).ToList().Distinct().ToList();

            foreach (var categoryId in categoryIds)
            {
                await UserTestStatisticsCategoryWeekSignalUserSingalCategoryDeal(userCategoryStatics, userId, categoryId, startDate, endDate);
            }
        }

        public async Task UserTestStatisticsCategoryWeekSignalUserSingalCategoryDeal(List<UserTestCategoryStatistics> userCategoryStatics, Guid userId, Guid categoryId, int startDate, int endDate)
        {
            // This is the mean of the daily averages, not of the underlying results, so each day
            // weighs the same whatever its count. It is never empty, because the category came
            // from these rows. For example, days rated 0.8 and 0.6 give 0.7, which is
            // IntermediateMastered.
            var totalRating = userCategoryStatics.Where(x => x.CategoryId == categoryId).Average(x => x.TotalRating);

            // A user with no baby record gets no weekly row. If there are several, the first one
            // found is used.
            var baby = await _babysRepository.FirstOrDefaultAsync(x => x.UserId == userId);

            if (baby == null)
                return;

            var endDateTime = DateTime.ParseExact(endDate.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);

            // The week number comes from DateTimeHelper.GetDateWeeks, given the baby's creation
            // time and the week's Sunday.
            var week = DateTimeHelper.GetDateWeeks(baby.CreationTime, endDateTime);

            // As with the daily rows, a new weekly row is inserted on every run, with no check for
            // an existing one.
            await _userTestCategoryWeekStatisticsAdminAppService.InsertAsync(new AIStudy.Test.Admin.Dtos.UserTestCategoryWeekStatisticsCreateDto
            {
                CategoryId = categoryId,
                UserId = userId,
                ChannelId = args.ChannelId,
                StartDate = startDate,
                EndDate = endDate,
                TotalRating = totalRating,
                Level = await GetLevel(totalRating),
                Week = week
            });   
        }
    }
}
