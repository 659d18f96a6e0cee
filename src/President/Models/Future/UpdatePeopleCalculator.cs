/*
 * Updates the user's population as soon as ShouldUpdatePeople reports it is needed.
 */
using System;

namespace President.Models.Future
{
    public class UpdatePeopleCalculator : Takable<UserModel>
    {
        private UserModel m_user;

        public UpdatePeopleCalculator(UserModel user)
        {
            m_user = user;
        }

        protected override void Take(UserModel context)
        {
            if (context != null)
            {
                Core.UpdatePeopleExtensions.TryUpdatePeople(context);
            }
        }

        protected override Event GetNextEvent()
        {
            // A locked user gets a retry event 10 seconds later with no context; Take ignores a
            // null context, so that event only reschedules the check.
            if (Core.LockExtensions.IsLocked(m_user))
                return new Event(TimeProvider.time + TimeSpan.FromSeconds(10));

            if (Core.UpdatePeopleExtensions.ShouldUpdatePeople(m_user))
            {
                return new Event(TimeProvider.time, m_user);
            }
            return Never;
        }
    }
}
