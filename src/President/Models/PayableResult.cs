/*
 * Payment outcomes as fixed sentinel instances compared by reference. The implicit bool conversion
 * is true only for Succeeded, so a result can be tested directly in an if, and every failure kind
 * reads as false.
 */
namespace President.Models
{
    public class PayableResult
    {
        public static readonly PayableResult Succeeded = new PayableResult();
        public static readonly PayableResult InsufficientCoin = new PayableResult();
        public static readonly PayableResult InsufficientGold = new PayableResult();
        public static readonly PayableResult InsufficientBattlePoint = new PayableResult();
        public static readonly PayableResult InsufficientItem = new PayableResult();
        public static readonly PayableResult CannotFillItemByGold = new PayableResult();

        public static implicit operator bool(PayableResult result)
        {
            return result == Succeeded;
        }
    }
}
