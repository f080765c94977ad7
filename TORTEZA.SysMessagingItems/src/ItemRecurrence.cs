using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// How often a recurring item repeats.
    /// </summary>
    public enum RecType
    {
        DAILY, WEEKLY, MONTHLY, YEARLY, REGENERATING
    }

    /// <summary>
    /// How a monthly or yearly recurrence names its day.
    /// </summary>
    public enum RecSubType
    {
        TypeDayOfMonth
    }

    /// <summary>
    /// Months of the year.
    /// </summary>
    public enum Months
    {
        JANUARY, FEBRUARY, MARCH, APRIL, MAY, JUNE, JULY, AUGUST, SEPTEMBER, OCTOBER, NOVEMBER, DECEMBER
    }

    /// <summary>
    /// Interval and end of a recurrence: ends never (NoEndDate), after Occurrence times (EndAfter)
    /// or at the recurrence's end date (EndBy).
    /// </summary>
    [Serializable]
    public class RecurrenceRule
    {
        public int Interval;
        public int Occurrence;
        public bool NoEndDate;
        public bool EndAfter;
        public bool EndBy;
    }

    /// <summary>
    /// A weekly recurrence; WeekDays lists day numbers (0 Sunday to 6 Saturday) or day names,
    /// separated by ';'.
    /// </summary>
    [Serializable]
    public class WeeklyRule : RecurrenceRule
    {
        public string WeekDays;
    }

    /// <summary>
    /// A monthly recurrence on a day of the month, or on a week day (Week_Day) of a week of the
    /// month (Week, 0 first to 4 last).
    /// </summary>
    [Serializable]
    public class MonthlyRule : RecurrenceRule
    {
        public RecSubType RecSubType;
        public string DayOfMonth;
        public string Week_Day;
        public int Week;
    }

    /// <summary>
    /// A yearly recurrence in one month, on a day of the month or on a week day of a week of the
    /// month (WeekEnum, 0 first to 4 last).
    /// </summary>
    [Serializable]
    public class YearlyRule : RecurrenceRule
    {
        public Months MonthOfYearEnum;
        public RecSubType RecSubType;
        public string DayOfMonth;
        public DayOfWeek WeekDaysEnum;
        public int WeekEnum;
    }

    /// <summary>
    /// The recurrence of an appointment or task: its pattern, its date range and the rule for
    /// that pattern.
    /// </summary>
    [Serializable]
    public class ItemRecurrence
    {
        public RecType RecurrencePattern;
        public DateTime RecurrenceStartDate;
        public DateTime RecurrenceEndDate;
        public RecurrenceRule DailyRecurrence;
        public WeeklyRule WeeklyRecurrence;
        public MonthlyRule MonthlyRecurrence;
        public YearlyRule YearlyRecurrence;
    }
}
