/*
 * Both overloads only forward, so any rounding rule lives in Round.ToInt and these add no
 * behaviour of their own.
 */
namespace President
{
    /// <summary>
    /// x.ToInt() for Round.ToInt(x).
    /// </summary>
    public static class RoundExtensions
    {
        public static int ToInt(this float value)
        {
            return Round.ToInt(value);
        }

        public static int ToInt(this double value)
        {
            return Round.ToInt(value);
        }
    }
}
