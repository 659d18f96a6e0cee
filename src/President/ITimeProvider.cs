/*
 * Time source contract: a validity flag, a way to get the current time, and a setter for an
 * authorized time.
 */
namespace President
{
    using System;

    public interface ITimeProvider
    {
        bool isValid { get; }

        DateTime GetTime();
        void SetAuthorizedTime(DateTime time);
    }
}
