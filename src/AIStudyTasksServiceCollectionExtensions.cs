/*
 * Collects in one call what the scheduled jobs resolve: a SQLite context on the Default connection
 * string, tenant and unit-of-work services, the entity repositories, the admin services over them,
 * and three Quartz jobs. Services are registered before Quartz. Every job goes through
 * ScheduleJob, which looks up its settings by class name, so configuration needs a Cron entry for
 * each of the three.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Quartz;
using QuaviNia.TaldeTia.AIStudy.EntityFrameworkCore;
using QuaviNia.TaldeTia.AIStudy.Tasks.Job;
using QuaviNia.TaldeTia.AIStudy.Test;
using QuaviNia.TaldeTia.AIStudy.Test.Admin;
using QuaviNia.TaldeTia.AIStudy.Test.Interface;
using QuaviNia.TaldeTia.AIStudy.VipCard;
using QuaviNia.TaldeTia.Site.Site;
using QuaviNia.TaldeTia.UserRelation.Baby;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Uow;

namespace QuaviNia.TaldeTia.AIStudy.Tasks;

/// <summary>
/// Registers what the jobs take and schedules the jobs; shared by Program and the tests.
/// </summary>
public static class AIStudyTasksServiceCollectionExtensions
{
    public static IServiceCollection AddAIStudyTasks(this IServiceCollection services, IConfiguration configuration)
    {
        // AddDbContext registers the context as scoped, so all repositories resolved in one scope
        // share a single context and its change tracking.
        services.AddDbContext<AIStudyDbContext>(options => options.UseSqlite(configuration.GetConnectionString("Default")));

        // Singletons: one instance serves every scope.
        services.AddSingleton<ICurrentTenant, CurrentTenant>();
        services.AddSingleton<UnitOfWorkManager>();

        // Scoped, so each lives as long as the scope that resolves it.
        services.AddScoped<ITestCategoriesRepository, TestCategoriesRepository>();
        services.AddScoped<IUserTestStatisticsRepository, UserTestStatisticsRepository>();
        services.AddScoped<IUserTestCategoryStatisticsRepository, UserTestCategoryStatisticsRepository>();
        services.AddScoped<IUserTestsRepository, UserTestsRepository>();
        services.AddScoped<ITestsRepository, TestsRepository>();
        services.AddScoped<ITestResultRepository, TestResultRepository>();
        services.AddScoped<IPasswordCardsRepository, PasswordCardsRepository>();
        services.AddScoped<ICategoriesRepository, CategoriesRepository>();
        services.AddScoped<IBabysRepository, BabysRepository>();
        // Questions and week statistics have no named repository, so the generic EF Core
        // repository over the same context serves their generic interfaces.
        services.AddScoped<IRepository<Questions, Guid>, EfCoreRepository<AIStudyDbContext, Questions, Guid>>();
        services.AddScoped<IRepository<UserTestCategoryWeekStatistics, Guid>, EfCoreRepository<AIStudyDbContext, UserTestCategoryWeekStatistics, Guid>>();

        services.AddScoped<ITestResultAdminAppService, TestResultAdminAppService>();
        services.AddScoped<ITestsAdminAppService, TestsAdminAppService>();
        services.AddScoped<IQuestionsAdminAppService, QuestionsAdminAppService>();
        services.AddScoped<IUserTestStatisticsAdminAppService, UserTestStatisticsAdminAppService>();
        services.AddScoped<IUserTestCategoryStatisticsAdminAppService, UserTestCategoryStatisticsAdminAppService>();
        services.AddScoped<IUserTestCategoryWeekStatisticsAdminAppService, UserTestCategoryWeekStatisticsAdminAppService>();

        // Adding a job class means a line here and a matching Jobs section in configuration.
        services.AddQuartz(quartz =>
        {
            ScheduleJob<UserTestResultDealJob>(quartz, configuration);
            ScheduleJob<UserTestStatisticsCategoryCreateJob>(quartz, configuration);
            ScheduleJob<UserTestStatisticsCategoryWeekCreateJob>(quartz, configuration);
        });

        return services;
    }

    /// <summary>
    /// Schedules the job under its class name with the JobParam and cron of Jobs:&lt;class name&gt;.
    /// </summary>
    private static void ScheduleJob<TJob>(IServiceCollectionQuartzConfigurator quartz, IConfiguration configuration) where TJob : IJob
    {
        // The class name is both the Quartz identity and the configuration key, so renaming a job
        // class moves its settings. For example, UserTestResultDealJob reads
        // Jobs:UserTestResultDealJob.
        var name = typeof(TJob).Name;
        var settings = configuration.GetSection($"Jobs:{name}");

        // An absent JobParam is stored as an empty string, so the job data always carries the key.
        quartz.ScheduleJob<TJob>(
            trigger => trigger.WithIdentity(name).WithCronSchedule(settings["Cron"]),
            job => job.WithIdentity(name).UsingJobData("JobParam", settings["JobParam"] ?? ""));
    }
}
