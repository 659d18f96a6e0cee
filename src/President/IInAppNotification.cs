/*
 * Notification contract: a settable notifiedAt time, a passport, a message, and a check of whether
 * a given session can touch it.
 */
namespace President
{
    using President.Models;
    using System;

    public interface IInAppNotification
    {
        DateTime notifiedAt { get; set; }

        PassportModel GetPassport();

        string GetMessage();

        bool IsTouchable(Session session);
    }
}
