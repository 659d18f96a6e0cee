/*
 * Contract for sending actions per user, with flush, discard-all, scene locking and an OnError
 * event; extends ILockable.
 */
using President.Models;
using President.Models.Defs;
using System;

namespace President
{
    public interface IActionSender : ILockable
    {
        event Action<Error> OnError;

        void LockForComplete(SceneDef scene);
        void RequestSend(PresidentAction action, UserModel user);
        void DiscardAll();
        void Flush();

        bool isWorking { get; }
    }
}
