using System;
using System.Globalization;

namespace QuaviNia.TaldeTia.Common.Helper;

/// <summary>
/// Date helpers for Monday-to-Sunday weeks.
/// </summary>
public static class DateTimeHelper
{
    /// <summary>
    /// The given weekday in the Monday-to-Sunday week that holds the yyyyMMdd date.
    /// </summary>
    public static DateTime GetWeekDateTime(int date, DayOfWeek day)
    {
        var dateTime = DateTime.ParseExact(date.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);
        var monday = dateTime.AddDays(-(((int)dateTime.DayOfWeek + 6) % 7));
        return monday.AddDays(((int)day + 6) % 7);
    }

    /// <summary>
    /// The 1-based number of the week that end falls in, counted from start.
    /// </summary>
    public static int GetDateWeeks(DateTime start, DateTime end)
    {
        return (end.Date - start.Date).Days / 7 + 1;
    }
}
