/*
 * Plain holder for a grid position, with no behavior of its own.
 */
using UnityEngine;

namespace President.Grid
{
    public class Field
    {
        public Vector2 pos;
    }
}
