/*
 * Executes a reservation stored in the current session. It is found by id, locked and prepared in
 * PrepareImpl, then executed and removed from the session's list in ExecuteImpl.
 */
using System.Linq;
using Core;
using President.Models;

namespace President.Models
{

    [MultiPlayAction(false)]
    [PresidentAction(ActionType.Reserve_execute)]
    public class ExecuteReservationAction : PresidentAction
    {
        [SerializableField("userMultiAreaReserveId")]
        protected int m_reservationId;

        public ExecuteReservationAction()
        {
        }

        public ExecuteReservationAction(Reservation reservation)
        {
            m_reservationId = reservation.id;
        }

        /// <summary>
        /// Searches the session's list on every access and returns null when the id is no longer
        /// present.
        /// </summary>
        Reservation reservation
        {
            get
            {
                return currentSession.reservations.FirstOrDefault(x => x.id == m_reservationId);
            }
        }

        public override bool PrepareImpl(UserModel user)
        {
            // A reservation already removed is skipped, and the action still succeeds.
            if (reservation != null)
            {
                Lock(reservation);
                reservation.Prepare(currentSession);
            }
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            if (reservation != null)
            {
                reservation.Execute(currentSession);
                // After removal, later lookups by this id return null.
                currentSession.reservations.Remove(reservation);
            }

            return true;
        }
    }

}

namespace Core
{
    internal static class ExecuteReservationExtensions
    {
        public static ExecuteReservationAction ExecuteReservation(this UserModel user, Reservation reservation)
        {
            return user.Execute(new ExecuteReservationAction(reservation));
        }
    }

}
