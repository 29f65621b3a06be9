using System;
using System.Collections.Generic;
using System.Linq;

namespace QuaviNia.TaldeTia.AIStudy.Helper;

/// <summary>
/// Compares a user's answer items with a question's accepted answer groups. The first three
/// (全对即对) accept items equal to any one group; the last three (精确匹配) compare the items with
/// all groups joined in order. Null items are never right.
/// </summary>
public static class ListComparisonHelper
{
    /// <summary>
    /// 不按顺序：the same distinct items as one group, order ignored.
    /// </summary>
    public static bool AreEquivalent(this List<List<Guid>> answers, List<Guid> items)
    {
        return items != null && answers.Any(group => group.ToHashSet().SetEquals(items));
    }

    /// <summary>
    /// 按顺序：the same items as one group, in the same order.
    /// </summary>
    public static bool AreSameWithInnerOrder(this List<List<Guid>> answers, List<Guid> items)
    {
        return items != null && answers.Any(group => group.SequenceEqual(items));
    }

    /// <summary>
    /// 不按顺序--相同数量：the same items as one group with the same counts, order ignored.
    /// </summary>
    public static bool AreEquivalentWithCounts(this List<List<Guid>> answers, List<Guid> items)
    {
        return items != null && answers.Any(group => HaveSameCounts(group, items));
    }

    /// <summary>
    /// 按顺序：the same items as all groups joined, in the same order.
    /// </summary>
    public static bool AreSameInOrder(this List<List<Guid>> answers, List<Guid> items)
    {
        return items != null && answers.SelectMany(group => group).SequenceEqual(items);
    }

    /// <summary>
    /// 不按顺序：the same distinct items as all groups joined, order ignored.
    /// </summary>
    public static bool AreIdentical(this List<List<Guid>> answers, List<Guid> items)
    {
        return items != null && answers.SelectMany(group => group).ToHashSet().SetEquals(items);
    }

    /// <summary>
    /// 相同数量：the same items as all groups joined with the same counts, order ignored.
    /// </summary>
    public static bool AreSameByCount(this List<List<Guid>> answers, List<Guid> items)
    {
        return items != null && HaveSameCounts(answers.SelectMany(group => group), items);
    }

    private static bool HaveSameCounts(IEnumerable<Guid> first, IEnumerable<Guid> second)
    {
        return first.Order().SequenceEqual(second.Order());
    }
}
