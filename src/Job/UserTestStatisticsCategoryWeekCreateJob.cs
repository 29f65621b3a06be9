/*
 * Weekly Quartz job that turns users' submitted test answers into statistics rows. Execute reads
 * an optional JSON JobParam into the args field, switches to its tenant and runs
 * UserTestResultDeal. UserTestResultDeal works out the previous Monday-to-Sunday week as yyyyMMdd
 * integers and pages through test results in that range, 100 at a time. Each result goes to
 * UserTestResultSignalDeal, which loads the test and its questions and hands off, by the test's
 * CompleteType, to the single-question or the all-questions handler. Both handlers compare the
 * user's answer items with the question's answer groups through ListComparisonHelper, score
 * correct answers with CalculateProficiency and insert statistics through the admin app service.
 */
using Microsoft.Extensions.Logging;
using Quartz;
using Quartz.Impl.Triggers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Uow;
using QuaviNia.TaldeTia.AIStudy.Test;
using QuaviNia.TaldeTia.AIStudy.Tasks.Dtos;
using QuaviNia.TaldeTia.AIStudy.Test.Interface;
using QuaviNia.TaldeTia.AIStudy.VipCard;
using QuaviNia.TaldeTia.Common.ComponentModel;
using QuaviNia.TaldeTia.Helper;
using QuaviNia.TaldeTia.Site.Site;
using QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;
using QuaviNia.TaldeTia.AIStudy.Test.Dtos;
using QuaviNia.TaldeTia.AIStudy.Helper;
using QuaviNia.TaldeTia.AIStudy.Enum;
using Quartz.Util;

namespace QuaviNia.TaldeTia.AIStudy.Tasks.Job
{
    /// <summary>
    /// Quartz never starts a second run of the same job detail while one is still executing, so two
    /// runs of this job never overlap.
    /// </summary>
    [Remark(Description = "用户测试题目结果处理")]
    [DisallowConcurrentExecution]
    public class UserTestStatisticsCategoryWeekCreateJob : IJob
    {
        private readonly ILogger<UserTestStatisticsCategoryWeekCreateJob> _logger;
        private readonly ICurrentTenant _currentTenant;
        private readonly UnitOfWorkManager _unitOfWorkManager;
        private readonly IPasswordCardsRepository _passwordCardsRepository;
        private readonly IUserTestsRepository _userTestsRepository;
        private readonly ITestCategoriesRepository _testCategoriesRepository;
        private readonly ITestsRepository _testsRepository;
        private readonly ICategoriesRepository _categoriesRepository;
        private readonly ITestResultRepository _testResultRepository;
        private readonly ITestResultAdminAppService _testResultAdminAppService;
        private readonly IQuestionsAdminAppService _questionsAdminAppService;
        private readonly ITestsAdminAppService _testsAdminAppService;
        private readonly IUserTestStatisticsRepository _userTestStatisticsRepository;
        private readonly IUserTestStatisticsAdminAppService _userTestStatisticsAdminAppService;
        // 正确作答奖励（越高越偏向首次即对）
        private const double AttemptWeight = 1.5;
        // 耗时占比调节（越高越偏向快速作答即对）
        private const double TimeWeight = 1.2;
        /// <summary>
        /// Job settings read by the methods below: TenantId in Execute, and DealDate and ChannelId
        /// in UserTestResultDeal. When JobParam is empty the field keeps its current value. For a
        /// fresh instance that is a default DTO with a null DealDate, so the week is taken from
        /// today.
        /// </summary>
        private UserTestStatisticsCategoryCreateDto args=new UserTestStatisticsCategoryCreateDto();
        public UserTestStatisticsCategoryWeekCreateJob(
            ILogger<UserTestStatisticsCategoryWeekCreateJob> logger,
            ICurrentTenant currentTenant,
            UnitOfWorkManager unitOfWorkManager,
            IPasswordCardsRepository passwordCardsRepository,
            IUserTestsRepository userTestsRepository,
            ITestCategoriesRepository testCategoriesRepository,
            ITestsRepository testsRepository,
            ICategoriesRepository categoriesRepository,
            ITestResultRepository testResultRepository,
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
        /// 执行
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public async Task Execute(IJobExecutionContext context)
        {
            try
            {
                _logger.LogInformation("-----用户测试题目结果处理开始！");
                // JobParam is expected to hold a serialized UserTestStatisticsCategoryCreateDto.
                // Any exception while reading or deserializing it falls into the catch below, and
                // no results are processed.
                var jobParam = context.JobDetail.JobDataMap["JobParam"].ToString();

                if (!string.IsNullOrEmpty(jobParam))
                {
                    args = JsonHelper.Deserialize<UserTestStatisticsCategoryCreateDto>(jobParam!);
                }
                // Switches the ambient tenant to args.TenantId, so the repositories and app
                // services called by UserTestResultDeal run under that tenant. It must come before
                // the processing call.
                _currentTenant.Change(args.TenantId);

                await UserTestResultDeal();
                _logger.LogInformation("-----用户测试题目结果处理结束！");
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so Quartz sees the run finish normally.
                _logger.LogError(e, "-----用户测试题目结果处理错误！");
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// 每周一执行，统计上周一到上周日之间的数据
        /// </summary>
        /// <returns></returns>
        public async Task UserTestResultDeal()
        {
            try
            {
                // Begins a new unit of work, because the second argument asks for one. It wraps
                // all the paging queries and statistics inserts below and is disposed when the
                // method exits.
                using var uow = _unitOfWorkManager.Begin(new AbpUnitOfWorkOptions(), true);
                // startDate and endDate hold dates packed as yyyyMMdd integers. Because the year
                // comes first, the integers sort in the same order as the dates.
                int startDate = 0;
                int endDate = 0;
                if (args.DealDate == null)
                {
                    var today = DateTime.Now;
                    // Sunday has DayOfWeek 0 and Monday 1, so (DayOfWeek + 6) % 7 days go back to
                    // this week's Monday and 7 more to the previous Monday. Run on a Sunday, it
                    // goes back 13 days.
                    DateTime lastWeekMonday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7) - 7);
                    DateTime lastWeekSunday = lastWeekMonday.AddDays(6);
                    startDate = int.Parse(lastWeekMonday.ToString("yyyyMMdd"));
                    endDate = int.Parse(lastWeekSunday.ToString("yyyyMMdd"));
                }
                else
                {
                    // DealDate becomes midnight of that day, and the week chosen is the one before
                    // the week containing DealDate. For a Wednesday, DayOfWeek is 3 and (3+6)%7 =
                    // 2, so the code goes back 2+7 = 9 days to the previous Monday. For a Monday
                    // it goes back exactly 7 days.
                    var dataDate = args.DealDate == null ? DateTime.Now : args.DealDate.GetValueOrDefault().ToDateTime(TimeOnly.MinValue);
                    DateTime lastWeekMonday = dataDate.AddDays(-(((int)dataDate.DayOfWeek + 6) % 7) - 7);
                    DateTime lastWeekSunday = lastWeekMonday.AddDays(6);
                    startDate = int.Parse(lastWeekMonday.ToString("yyyyMMdd"));
                    endDate = int.Parse(lastWeekSunday.ToString("yyyyMMdd"));
                }

                // Pages are requested from 1 upward with a fixed size of 100 until a short or
                // empty page shows there is no more data.
                var pageIndex = 1;
                bool hasMoreData = true;
                while (hasMoreData)
                {
                    // The query is filtered by the job's ChannelId and by the integer start and
                    // end dates of the week.
                    var results = await _testResultAdminAppService.GetPageAsync(new TestResultPageRequestDto
                    {
                        ChannelId = args.ChannelId,

                        EndDate = endDate,
                        StartDate = startDate,
                        PageIndex = pageIndex,
                        PageSize = 100
                    });

                    // A null or empty page ends the loop. With exactly 200 matching results, pages
                    // 1 and 2 are full, and the empty page 3 is what stops it.
                    if (results == null || !results.Items.Any())
                    {
                        hasMoreData = false;
                    }
                    else
                    {
                        foreach (var item in results.Items)
                        {
                            // Results are handled one at a time, each await finishing before the
                            // next item starts. Every item can insert one statistics row.
                            await UserTestResultSignalDeal(item);
                        }
                        // A page with fewer than 100 items must be the last one. With 250 results,
                        // pages 1 and 2 are full and page 3 holds 50, so the loop stops without
                        // asking for page 4.
                        if (results.Items.Count < 100)
                        {
                            hasMoreData = false;
                        }
                        else
                        {
                            pageIndex++;
                        }
                    }
                }


            }
            catch (Exception e)
            {
                // Any exception from one result ends the whole page loop here, including the
                // ArgumentException from CalculateProficiency. The results after it are not
                // processed in this run.
                _logger.LogError(e, "-----合单状态处理异常！");
            }
        }

        /// <summary>
        /// 单个用户提交数据处理
        /// </summary>
        /// <param name="testResults"></param>
        /// <returns></returns>
        public async Task UserTestResultSignalDeal(TestResultPageResponseDto testResults)
        {
            // Each guard below returns quietly without inserting anything. This covers a null
            // result, an empty answer list, a missing test or a test with no questions.
            if (testResults == null)
            {
                return;
            }

            if (testResults.Result == null || testResults.Result.Count == 0)
            {
                return;
            }

            var test = await _testsAdminAppService.SelectAsync(testResults.TestId);

            if (test == null)
            {
                return;
            }

            var questions = await _questionsAdminAppService.GetTestQuestionsList(testResults.TestId);

            if (questions == null || questions.Count == 0)
            {
                return;
            }
            // CompleteOne uses only the first submitted answer, while CompleteAll averages over
            // all of them. Any other CompleteType value inserts nothing.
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

        /// <summary>
        /// 测试单个题目处理
        /// </summary>
        /// <param name="testResults"></param>
        /// <returns></returns>
        public async Task UserTestResultSignalDealCompleteOne(TestResultPageResponseDto testResults, TestsDto test, List<QuestionsListDto> questionsList)
        {
            // Only the first entry of Result is scored; any further entries are ignored in this
            // mode.
            var result = testResults.Result.FirstOrDefault();
            if (result == null)
            {
                return;
            }
            // The submitted answer is matched to its question by Id. An answer whose question is
            // not in the test's list produces no statistics row.
            var answer = questionsList.FirstOrDefault(x => x.Id == result.Id);
            if (answer == null)
            {
                return;
            }
            // Collects the question's correct answer as a list of groups, each a list of answer
            // item ids, in the same shape as result.AnswerItems so the helpers can compare them.
            List<List<Guid>> answerIds = new List<List<Guid>>();
            foreach (var a in answer.Answer.Answers)
            {
                answerIds.Add(a.AnswerItems);
            }

            // CorrectOrder and ExactMatch questions use different comparison helpers for the same
            // AnswerType. Keep the pairs together when adding a type.
            switch (answer.Answer.Type)
            {
                case QuestionAnswerGroupType.CorrectOrder:
                    // Only the three AnswerType values listed here are handled. Any other value
                    // falls through both switches and inserts no row.
                    switch (answer.Answer.AnswerType)
                    {
                        // In this mode CorrectPercent is all or nothing: 100 when the answer
                        // matches and 0 otherwise. A wrong answer also gets TotalRating 0, because
                        // CalculateProficiency returns 0 for it.
                        case QuestionAnswerType.TheSameSelection:
                            //无序：A,B,C为 B,A,C 相同
                            bool isRightA1 = ListComparisonHelper.AreEquivalent(answerIds, result.AnswerItems);

                            //计算熟练分
                            double scoreA1 = CalculateProficiency(isRightA1, result.TryTimes, result.UsedTime, test.Config.MaxTime);
                            //分析
                            var userTestStatistics1 = await _userTestStatisticsAdminAppService.InsertAsync(new UserTestStatisticsCreateDto
                            {
                                CorrectPercent = isRightA1 ? 100 : 0,
                                Date = testResults.Date,
                                IsRight = isRightA1,
                                TotalRating = scoreA1,
                                UserTestId = testResults.UserTestId,
                            });
                            break;
                        case QuestionAnswerType.TheSameOrderSelection:
                            //有序 ：A,B,C 和 A,D,B 为不相同
                            bool isRightB2 = ListComparisonHelper.AreSameWithInnerOrder(answerIds, result.AnswerItems);

                            //计算熟练分
                            double scoreB2 = CalculateProficiency(isRightB2, result.TryTimes, result.UsedTime, test.Config.MaxTime);

                            //分析
                            var userTestStatistics12 = await _userTestStatisticsAdminAppService.InsertAsync(new UserTestStatisticsCreateDto
                            {
                                CorrectPercent = isRightB2 ? 100 : 0,
                                Date = testResults.Date,
                                IsRight = isRightB2,
                                TotalRating = scoreB2,
                                UserTestId = testResults.UserTestId,
                            });
                            break;
                        case QuestionAnswerType.TheSameOneQuestionMultipleSelection:
                            //判断数量 A,B,C B,A,C 为相同 ， A,C,C A,B,C 不相同 
                            bool isRightC3 = ListComparisonHelper.AreEquivalentWithCounts(answerIds, result.AnswerItems);

                            //计算熟练分
                            double scoreC3 = CalculateProficiency(isRightC3, result.TryTimes, result.UsedTime, test.Config.MaxTime);
                            // test.Config.MaxTime is the base time for scoring. If it is zero or
                            // negative and the answer is right, CalculateProficiency throws before
                            // this insert runs.
                            var userTestStatistics13 = await _userTestStatisticsAdminAppService.InsertAsync(new UserTestStatisticsCreateDto
                            {
                                CorrectPercent = isRightC3 ? 100 : 0,
                                Date = testResults.Date,
                                IsRight = isRightC3,
                                TotalRating = scoreC3,
                                UserTestId = testResults.UserTestId,
                            });
                            break;
                    }
                    break;
                // Under ExactMatch, each AnswerType uses a different ListComparisonHelper method
                // than under CorrectOrder: AreSameInOrder, AreIdentical and AreSameByCount in
                // place of AreEquivalent, AreSameWithInnerOrder and AreEquivalentWithCounts.
                case QuestionAnswerGroupType.ExactMatch:
                    switch (answer.Answer.AnswerType)
                    {
                        case QuestionAnswerType.TheSameSelection:
                            bool isRightA1 = ListComparisonHelper.AreSameInOrder(answerIds, result.AnswerItems);
                            //计算熟练分
                            double scoreA1 = CalculateProficiency(isRightA1, result.TryTimes, result.UsedTime, test.Config.MaxTime);
                            // The row has the same shape as in the CorrectOrder branch; only the
                            // comparison that sets isRightA1 differs.
                            var userTestStatistics1 = await _userTestStatisticsAdminAppService.InsertAsync(new UserTestStatisticsCreateDto
                            {
                                CorrectPercent = isRightA1 ? 100 : 0,
                                Date = testResults.Date,
                                IsRight = isRightA1,
                                TotalRating = scoreA1,
                                UserTestId = testResults.UserTestId,
                            });
                            break;
                        case QuestionAnswerType.TheSameOrderSelection:

                            bool isRightB2 = ListComparisonHelper.AreIdentical(answerIds, result.AnswerItems);
                            //计算熟练分
                            double scoreB2 = CalculateProficiency(isRightB2, result.TryTimes, result.UsedTime, test.Config.MaxTime);
                            var userTestStatistics12 = await _userTestStatisticsAdminAppService.InsertAsync(new UserTestStatisticsCreateDto
                            {
                                CorrectPercent = isRightB2 ? 100 : 0,
                                Date = testResults.Date,
                                IsRight = isRightB2,
                                TotalRating = scoreB2,
                                UserTestId = testResults.UserTestId,
                            });


                            break;
                        case QuestionAnswerType.TheSameOneQuestionMultipleSelection:

                            bool isRightC3 = ListComparisonHelper.AreSameByCount(answerIds, result.AnswerItems);
                            //计算熟练分
                            double scoreC3 = CalculateProficiency(isRightC3, result.TryTimes, result.UsedTime, test.Config.MaxTime);
                            var userTestStatistics13 = await _userTestStatisticsAdminAppService.InsertAsync(new UserTestStatisticsCreateDto
                            {
                                CorrectPercent = isRightC3 ? 100 : 0,
                                Date = testResults.Date,
                                IsRight = isRightC3,
                                TotalRating = scoreC3,
                                UserTestId = testResults.UserTestId,
                            });

                            break;
                    }
                    break;



            }
        }

        /// <summary>
        /// 完成所有题目所有题目解析
        /// </summary>
        /// <param name="testResults"></param>
        /// <returns></returns>
        public async Task UsetTestResultSignalDealAllQuestions(TestResultPageResponseDto testResults, TestsDto test, List<QuestionsListDto> questionsList)
        {
            // UserTestResultSignalDeal has already checked this, but the method returns early on a
            // null or empty list when called directly.
            var results = testResults.Result;
            if (results == null || results.Count == 0)
            {
                return;
            }

            // These counters add up every answer item, and one statistics row is inserted for the
            // whole test result after the loop: count is the number of items whose AnswerType
            // matched.
            var isAllRight = false;
            var rightCount = 0;
            var count = 0;
            double totalRating = 0;
            // Every submitted answer is scored on its own, and its result is added to the counters
            // declared above.
            foreach (var result in results)
            {
                // Answers are matched to questions by Id, so the order of Result does not need to
                // follow the order of the question list.
                var answer = questionsList.FirstOrDefault(x => x.Id == result.Id);
                if (answer == null)
                {
                    // A result whose question id is not found is skipped; the items after it are
                    // still counted.
                    continue;
                }
                List<List<Guid>> answerIds = new List<List<Guid>>();
                foreach (var a in answer.Answer.Answers)
                {
                    answerIds.Add(a.AnswerItems);
                }

                // A question whose Type or AnswerType is not handled below is skipped without
                // touching the counters. It affects neither the percentage nor the average.
                switch (answer.Answer.Type)
                {

                    case QuestionAnswerGroupType.CorrectOrder:
                        switch (answer.Answer.AnswerType)
                        {
                            case QuestionAnswerType.TheSameSelection:
                                //无序：A,B,C为 B,A,C 相同
                                bool isRightA1 = ListComparisonHelper.AreEquivalent(answerIds, result.AnswerItems);

                                //计算熟练分
                                double scoreA1 = CalculateProficiency(isRightA1, result.TryTimes, result.UsedTime, test.Config.MaxTime);
                                if (isRightA1)
                                {
                                    rightCount++;
                                    // isAllRight turns true once any counted answer is right and
                                    // is never set back to false. The IsRight stored below
                                    // therefore means at least one answer was right.
                                    isAllRight = true;
                                }
                                // Wrong answers add a rating of 0 but still increase count, which
                                // pulls the average rating down.
                                totalRating += scoreA1;
                                count++;
                                break;
                            case QuestionAnswerType.TheSameOrderSelection:

                                //有序 ：A,B,C 和 A,D,B 为不相同
                                bool isRightB2 = ListComparisonHelper.AreSameWithInnerOrder(answerIds, result.AnswerItems);

                                //计算熟练分
                                double scoreB2 = CalculateProficiency(isRightB2, result.TryTimes, result.UsedTime, test.Config.MaxTime);
                                if (isRightB2)
                                {
                                    rightCount++;
                                    isAllRight = true;
                                }
                                totalRating += scoreB2;
                                count++;
                                break;
                            case QuestionAnswerType.TheSameOneQuestionMultipleSelection:

                                //判断数量 A,B,C B,A,C 为相同 ， A,C,C A,B,C 不相同 
                                bool isRightC3 = ListComparisonHelper.AreEquivalentWithCounts(answerIds, result.AnswerItems);

                                //计算熟练分
                                double scoreC3 = CalculateProficiency(isRightC3, result.TryTimes, result.UsedTime, test.Config.MaxTime);
                                if (isRightC3)
                                {
                                    rightCount++;
                                    isAllRight = true;
                                }
                                totalRating += scoreC3;
                                count++;
                                break;
                        }
                        break;
                    case QuestionAnswerGroupType.ExactMatch:
                        switch (answer.Answer.AnswerType)
                        {
                            case QuestionAnswerType.TheSameSelection:
                                bool isRightA1 = ListComparisonHelper.AreSameInOrder(answerIds, result.AnswerItems);
                                //计算熟练分
                                double scoreA1 = CalculateProficiency(isRightA1, result.TryTimes, result.UsedTime, test.Config.MaxTime);
                                if (isRightA1)
                                {
                                    rightCount++;
                                    isAllRight = true;
                                }
                                totalRating += scoreA1;
                                count++;
                                break;
                            case QuestionAnswerType.TheSameOrderSelection:

                                bool isRightB2 = ListComparisonHelper.AreIdentical(answerIds, result.AnswerItems);

                                //计算熟练分
                                double scoreB2 = CalculateProficiency(isRightB2, result.TryTimes, result.UsedTime, test.Config.MaxTime);
                                if (isRightB2)
                                {
                                    rightCount++;
                                    isAllRight = true;
                                }
                                totalRating += scoreB2;
                                count++;
                                break;
                            case QuestionAnswerType.TheSameOneQuestionMultipleSelection:

                                bool isRightC3 = ListComparisonHelper.AreSameByCount(answerIds, result.AnswerItems);

                                //计算熟练分
                                double scoreC3 = CalculateProficiency(isRightC3, result.TryTimes, result.UsedTime, test.Config.MaxTime);
                                if (isRightC3)
                                {
                                    rightCount++;
                                    isAllRight = true;
                                }
                                totalRating += scoreC3;
                                count++;
                                break;
                        }
                        break;


                }
            }
            // The count checks keep the percentage and the rating from dividing by zero.
            var correctPercent = count == 0 ? 0 : ((double)rightCount) / count * 100;
            // Example: 4 answers, of which 3 match a handled question type, 2 are right with
            // ratings 1.0 and 0.66, and 1 is wrong. That gives count 3 and rightCount 2, so
            // CorrectPercent is about 66.67 and TotalRating is (1.0+0.66+0)/3, about 0.553. When
            // count is 0, a row is still inserted with both values at 0.
            var userTestStatistics = await _userTestStatisticsAdminAppService.InsertAsync(new UserTestStatisticsCreateDto
            {
                CorrectPercent = correctPercent,
                Date = testResults.Date,
                IsRight = isAllRight,
                TotalRating = count == 0 ? 0 : totalRating / count,
                UserTestId = testResults.UserTestId,
            });
        }
        /// <summary>
        /// 计算熟练分（动态权重版）
        /// </summary>
        public static double CalculateProficiency(
            bool isCorrect,
            int attempts,
            double timeUsed,    // 作答耗时（秒）
            double baseTime)  // 基准耗时
        {
            // A wrong answer returns 0 before the argument checks, so an invalid baseTime or
            // attempts value only throws for correct answers.
            if (!isCorrect) return 0;

            // baseTime is the divisor for the time ratio, so zero is rejected here. Attempts below
            // 1 would make the attempt factor negative.
            if (baseTime <= 0) throw new ArgumentException("baseTime must be greater than 0", nameof(baseTime));
            if (attempts < 1) throw new ArgumentException("attempts must be at least 1", nameof(attempts));

            // Every attempt after the first adds AttemptWeight (1.5) to the exponent, and each
            // full baseTime spent adds TimeWeight (1.2).
            double attemptFactor = AttemptWeight * (attempts - 1);
            double timeFactor = TimeWeight * (timeUsed / baseTime);
            // The score is 0.5 raised to this total. A first-try answer in half the base time
            // gives 0.5^0.6, about 0.66. A second-try answer using the full base time gives
            // 0.5^(1.5+1.2), about 0.154. An instant first-try answer gives 1. For timeUsed of 0
            // or more, a correct answer scores above 0 and at most 1.
            double totalScore = attemptFactor + timeFactor;
            //记忆优势：答对越快分越高
            return Math.Pow(0.5, totalScore);
        }
        
        /// <summary>
        /// 计算熟练分（带权重版）
        /// </summary>
        /// <param name="attemptWeight">尝试次数权重系数</param>
        /// <param name="timeWeight">耗时比例权重系数</param>
        public static double CalculateProficiencyWithWeights(
            bool isCorrect,
            int attempts,
            double timeUsed,
            double baseTime,
            double attemptWeight,
            double timeWeight)
        {
            // Uses the same formula and checks as CalculateProficiency, but the caller supplies
            // the weights. With 1.5 and 1.2 it returns the same values.
            if (!isCorrect) return 0;

            if (baseTime <= 0) throw new ArgumentException("baseTime must be greater than 0", nameof(baseTime));
            if (attempts < 1) throw new ArgumentException("attempts must be at least 1", nameof(attempts));

            // attemptWeight sets how much each extra attempt halves the score, and timeWeight how
            // much each full baseTime spent halves it. With attemptWeight 1, a second attempt
            // alone halves the score.
            double attemptFactor = attemptWeight * (attempts - 1);
            double timeFactor = timeWeight * (timeUsed / baseTime);
            double totalScore = attemptFactor + timeFactor;

            return Math.Pow(0.5, totalScore);
        }
    }
}
