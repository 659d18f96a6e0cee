/*
 * Multiplies and divides TimeSpan values, and the timeSpan of a ScalableTimeSpan, by a double
 * through total milliseconds. Example: 90 s times 1.5 gives 135 s. Dividing a nonzero span by zero
 * gives an infinite value, which FromMilliseconds rejects with OverflowException.
 */
using System;
using President.Models;

namespace President
{
    public static class TimeSpanExtensions
    {
        public static TimeSpan Mul(this ScalableTimeSpan span, double val)
        {
            return Mul(span.timeSpan, val);
        }

        public static TimeSpan Div(this ScalableTimeSpan span, double val)
        {
            return Div(span.timeSpan, val);
        }

        public static TimeSpan Mul(this TimeSpan span, double val)
        {
            return TimeSpan.FromMilliseconds(span.TotalMilliseconds * val);
        }

        public static TimeSpan Div(this TimeSpan span, double val)
        {
            return TimeSpan.FromMilliseconds(span.TotalMilliseconds / val);
        }
    }
}
