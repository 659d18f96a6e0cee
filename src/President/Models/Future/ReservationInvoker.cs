/*
 * Executes queued reservations for the session user one at a time. GetNextEvent picks, in list
 * order, the first reservation that is not a NoneReservation, belongs to that user and is
 * unlocked, and schedules it for now; Take passes it to ExecuteReservation.
 */
using System;
using System.Linq;

namespace President.Models.Future
{
    public class ReservationInvoker : Takable<Reservation>
    {
        private Session   m_session;
        private UserModel m_user;

        public ReservationInvoker(Session session)
        {
            m_session = session;
            // The user reference is fixed here, so a later reassignment of session.user does not
            // reach this calculator.
            m_user    = session.user;
        }

        protected override void Take(Reservation reservation)
        {
            Core.ExecuteReservationExtensions.ExecuteReservation(m_user, reservation);
        }

        protected override Event GetNextEvent()
        {
            var reservation = m_session.reservations.FirstOrDefault(x => !(x is NoneReservation) &&
                x.userId == m_user.id && !Core.LockExtensions.IsLocked(x));

            if (reservation != null)
            {
                return new Event(TimeProvider.time, reservation);
            }
            return Never;
        }
    }
}
