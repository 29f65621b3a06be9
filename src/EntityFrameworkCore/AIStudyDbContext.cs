/*
 * Defines the EF Core context that the jobs and admin services share, with one table per set. The
 * Config of tests, the Answer of questions and the Result of test results are kept as JSON text.
 * Writing uses System.Text.Json defaults, while reading goes through the case-insensitive
 * JsonHelper.
 */
using System.Text.Json;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using QuaviNia.TaldeTia.AIStudy.Test;
using QuaviNia.TaldeTia.AIStudy.Test.Dtos;
using QuaviNia.TaldeTia.AIStudy.VipCard;
using QuaviNia.TaldeTia.Helper;
using QuaviNia.TaldeTia.Site.Site;
using QuaviNia.TaldeTia.UserRelation.Baby;

namespace QuaviNia.TaldeTia.AIStudy.EntityFrameworkCore;

/// <summary>
/// The tables the jobs read and write; each table is named after its set.
/// </summary>
public class AIStudyDbContext : DbContext
{
    public DbSet<Tests> Tests { get; set; }

    public DbSet<Questions> Questions { get; set; }

    public DbSet<UserTests> UserTests { get; set; }

    public DbSet<TestResult> TestResult { get; set; }

    public DbSet<TestCategories> TestCategories { get; set; }

    public DbSet<UserTestStatistics> UserTestStatistics { get; set; }

    public DbSet<UserTestCategoryStatistics> UserTestCategoryStatistics { get; set; }

    public DbSet<UserTestCategoryWeekStatistics> UserTestCategoryWeekStatistics { get; set; }

    public DbSet<Categories> Categories { get; set; }

    public DbSet<PasswordCards> PasswordCards { get; set; }

    public DbSet<Babys> Babys { get; set; }

    public AIStudyDbContext(DbContextOptions<AIStudyDbContext> options) : base(options)
    {
    }

    /// <summary>
    /// Test configs, question answers and test results are stored as JSON text columns.
    /// </summary>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        base.OnModelCreating(modelBuilder);

        StoreAsJson(modelBuilder.Entity<Tests>().Property(x => x.Config));
        StoreAsJson(modelBuilder.Entity<Questions>().Property(x => x.Answer));
        StoreAsJson(modelBuilder.Entity<TestResult>().Property(x => x.Result));
    }

    private static void StoreAsJson<T>(PropertyBuilder<T> property)
    {
        // The comparer judges equality, hash and snapshot by JSON text. EF therefore notices edits
        // made inside a tracked object, such as changing one answer item, and not only the
        // replacement of the whole value.
        property.HasConversion(value => ToJson(value), json => json.Deserialize<T>(),
            new ValueComparer<T>((left, right) => ToJson(left) == ToJson(right), value => ToJson(value).GetHashCode(), value => ToJson(value).Deserialize<T>()));
    }

    /// <summary>
    /// Serializes with default options, so property names are written in their C# casing; reading
    /// back accepts any casing.
    /// </summary>
    private static string ToJson<T>(T value)
    {
        return JsonSerializer.Serialize(value);
    }
}
