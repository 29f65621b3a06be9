using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuaviNia.TaldeTia.AIStudy.Test.Admin.Dtos;

namespace QuaviNia.TaldeTia.AIStudy.Test.Interface;

/// <summary>
/// 测试题目管理
/// </summary>
public interface IQuestionsAdminAppService
{
    /// <summary>
    /// 获取测试的题目
    /// </summary>
    Task<List<QuestionsListDto>> GetTestQuestionsList(Guid testId);
}
