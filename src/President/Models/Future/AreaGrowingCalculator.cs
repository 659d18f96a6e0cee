/*
 * Grows the user's inviolable area. While the user is unlocked and a next growing step exists,
 * GetNextEvent requests it at the current time. Take then widens the area rectangle one step at a
 * time until it holds at least the growing size, and extends the user's land to that rectangle.
 */
using System;
using UnityEngine;
using Core;

namespace President.Models.Future
{
    public class AreaGrowingCalculator : Takable<UserModel>
    {
        private UserModel m_user;

        public AreaGrowingCalculator(UserModel user)
        {
            m_user = user;
        }
        
        protected override void Take(UserModel context)
        {
            var growing = Session.current.GetNextGrowing(m_user, false);
            var area = Session.current.GetInviolableArea(m_user);
            var rect = area.rect;
            while (rect.Count < growing.size)
            {
                rect = rect.GetExpandedArea(1);
            }
            LandExtensions.ExtendInMulti(m_user, rect);
        }

        protected override Event GetNextEvent()
        {
            if (LockExtensions.IsLocked(m_user))
            {
                // A locked user gets no event, so growth waits until the lock is released.
                return Never;
            }
            var growing = Session.current.GetNextGrowing(m_user, false);
            if (growing != null)
            {
                return new Event(TimeProvider.time, m_user);
            }
            return Never;
        }
    }
}
