/*
 * Lists a test's questions, reduced to id and answer, through the generic repository registered
 * for Questions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;
using QuaviNia.TaldeTia.AIStudy.Test.Interface;
using Volo.Abp.Domain.Repositories;

namespace QuaviNia.TaldeTia.AIStudy.Test.Admin;

/// <summary>
/// 测试题目管理
/// </summary>
public class QuestionsAdminAppService : IQuestionsAdminAppService
{
    private readonly IRepository<Questions, Guid> _questionsRepository;

    public QuestionsAdminAppService(IRepository<Questions, Guid> questionsRepository)
    {
        _questionsRepository = questionsRepository;
    }

    public async Task<List<QuestionsListDto>> GetTestQuestionsList(Guid testId)
    {
        // Filters by TestId, so a test with no questions, or an unknown id, gives an empty list.
        var questions = await _questionsRepository.GetListAsync(x => x.TestId == testId);

        return questions.Select(x => new QuestionsListDto { Id = x.Id, Answer = x.Answer }).ToList();
    }
}
