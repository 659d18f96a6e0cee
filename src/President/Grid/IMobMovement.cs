/*
 * Mob movement contract: get the current path, take a step that outputs a position and an angle,
 * and step back.
 */
namespace President.Grid
{
    using UnityEngine;

    public interface IMobMovement
    {
        IMobPath GetCurrentPath();
        void MovePosition(float value, bool next, out Vector3 position, out float angle);
        void Back();
    }
}
