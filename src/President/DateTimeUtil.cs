using System;

namespace President
{
    /// <summary>
    /// The special times the models use. Never (the latest time) stands for "no end"; NotStarted is
    /// the time a zero timestamp reads as (the Unix epoch); Default is an unset DateTime. Only a time
    /// between NotStarted and Never is valid.
    /// </summary>
    public static class DateTimeUtil
    {
        public static readonly DateTime Never = DateTime.MaxValue;
        public static readonly DateTime NotStarted = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        public static readonly DateTime Default = default(DateTime);

        public static bool IsValid(DateTime time)
        {
            return time > NotStarted && time < Never;
        }

        public static DateTime Max(DateTime a, DateTime b)
        {
            return a > b ? a : b;
        }
    }
}
