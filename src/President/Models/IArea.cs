/*
 * Area contract: a sequence of Vector2 positions with a connected flag, a membership test and a
 * Count.
 */
namespace President.Models
{
    using System.Collections.Generic;
    using UnityEngine;

    public interface IArea : IEnumerable<Vector2>
    {
        bool connected { get; }
        bool Contains(Vector2 pos);
        int Count { get; }
    }
}
