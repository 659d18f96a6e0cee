/*
 * Maps the four grid directions to unit vectors, opposites and bit flags. The s_vectors and
 * s_reverses tables are indexed by the enum's integer value, so they need UL, UR, BL and BR to be
 * 0 to 3 in that order. Match combines Reverse and ToBit to test whether a set holds the opposite
 * of a direction.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Models
{
    public static class DirectionExtensions
    {
        public static readonly Direction[] All = new[] { Direction.UL, Direction.UR, Direction.BL, Direction.BR };
        private static readonly Vector2[] s_vectors = new[]
        {
            new Vector2(0, -1), new Vector2(1, 0), new Vector2(-1, 0), new Vector2(0, 1)
        };
        private static readonly Direction[] s_reverses = new[]
        {
            Direction.BR, Direction.BL, Direction.UR, Direction.UL,
        };

        public static Vector2 GetVector(this Direction direction)
        {
            return s_vectors[(int)direction];
        }

        public static IEnumerable<Vector2> ExpandFourDirections(this Vector2 v)
        {
            // Yields the four neighbors of v in the order of All; the IncludeSelf variant yields v
            // first.
            return All.Select(x => x.GetVector() + v);
        }

        public static IEnumerable<Vector2> ExpandFourDirectionsIncludeSelf(this Vector2 v)
        {
            yield return v;
            foreach(var x in All) { yield return x.GetVector() + v; }
        }

        public static Direction Reverse(this Direction direction)
        {
            return s_reverses[(int)direction];
        }

        /// <summary>
        /// Matches when the set holds the opposite direction, e.g. {BR} matches UL because UL
        /// reverses to BR.
        /// </summary>
        public static bool Match(this IEnumerable<Direction> directions, Direction direction)
        {
            return (directions.ToBit() & direction.Reverse().ToBit()) > 0;
        }

        public static IEnumerable<Direction> Reverse(this IEnumerable<Direction> directions)
        {
            return directions.Select(x => x.Reverse());
        }

        public static int ToBit(this Direction direction)
        {
            // 1だと0とみなされるので、インクリメントして1足す
            return 1 << ((int)direction + 1);
        }

        /// <summary>
        /// With values 0 to 3 each flag is 2, 4, 8 or 16, so all four directions together give 30,
        /// and duplicates leave the result unchanged.
        /// </summary>
        public static int ToBit(this IEnumerable<Direction> directions)
        {
            var result = 0;
            foreach(var direction in directions) { result |= ToBit(direction); }
            return result;
        }

    }
}
