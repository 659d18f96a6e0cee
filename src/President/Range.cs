/*
 * A serializable inclusive integer interval, with a factory that builds one around a center value.
 */
using UnityEngine;

namespace President
{
    [System.Serializable]
    public class Range
    {
        public int from;
        public int to;

        public Range()
        {
        }

        public Range(int from, int to)
        {
            this.from = from;
            this.to = to;
        }

        public bool Contains(int value)
        {
            // Both ends are inclusive, and if from exceeds to, no value matches.
            return value >= from && value <= to;
        }

        public static Range Create(int middle, int edge)
        {
            // Create(10, 3) gives the range 7 to 13.
            return new Range(middle - edge, middle + edge);
        }
    }
}
