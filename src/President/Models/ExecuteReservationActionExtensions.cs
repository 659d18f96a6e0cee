/*
 * Wraps a reservation in an ExecuteReservationAction and returns what UserActionExecutions.Execute
 * produces for the given user.
 */
namespace President.Models
{
    /// <summary>
    /// セッションIDに紐付く予約内容の実行。
    /// </summary>
    static class ExecuteReservationActionExtensions
    {
        public static ExecuteReservationAction ExecuteReservation(this UserModel user, Reservation reservation)
        {
            return UserActionExecutions.Execute(user, new ExecuteReservationAction(reservation));
        }
    }
}
