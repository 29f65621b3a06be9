/*
 * Hosts the scheduled jobs. It builds the services, creates the database schema if absent, starts
 * Quartz, logs each trigger's next fire time in local time, then waits for shutdown.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Quartz;
using Quartz.Impl.Matchers;
using QuaviNia.TaldeTia.AIStudy.EntityFrameworkCore;
using QuaviNia.TaldeTia.AIStudy.Tasks;

// Settings are read beside the built program, whatever folder it is started from.
var builder = Host.CreateApplicationBuilder(new HostApplicationBuilderSettings { Args = args, ContentRootPath = AppContext.BaseDirectory });

builder.Services.AddAIStudyTasks(builder.Configuration);
// Shutdown waits for running jobs to finish rather than interrupting them.
builder.Services.AddQuartzHostedService(options => options.WaitForJobsToComplete = true);

var host = builder.Build();

using (var scope = host.Services.CreateScope())
{
    // Runs before StartAsync so the tables exist when the first job fires; on an existing database
    // it changes nothing.
    scope.ServiceProvider.GetRequiredService<AIStudyDbContext>().Database.EnsureCreated();
}

await host.StartAsync();

var logger = host.Services.GetRequiredService<ILogger<Program>>();
var scheduler = await host.Services.GetRequiredService<ISchedulerFactory>().GetScheduler();
foreach (var triggerKey in await scheduler.GetTriggerKeys(GroupMatcher<TriggerKey>.AnyGroup()))
{
    var trigger = await scheduler.GetTrigger(triggerKey);
    logger.LogInformation("{Job} scheduled, next run at {NextFireTime}", trigger.JobKey.Name, trigger.GetNextFireTimeUtc()?.ToLocalTime());
}

await host.WaitForShutdownAsync();
