/*
 * Read-only local notification data: an integer id, an invoke time, message text and a url.
 */
namespace President
{
    using System;

    public interface ILocalNotification
    {
        int id { get; }

        DateTime invokeDate { get; }

        string message { get; }

        string url { get; }
    }
}
