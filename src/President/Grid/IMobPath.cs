/*
 * Mob path node contract: it is initialized from a grid vector, gives its position, its angle to
 * another node and its near nodes, and accepts an offset.
 */
namespace President.Grid
{
    using System.Collections.Generic;
    using UnityEngine;

    public interface IMobPath
    {
        void Initialize(Vector3 grid);
        Vector3 GetPosition();
        float GetAngle(IMobPath p);
        IEnumerable<IMobPath> NearPath();
        IEnumerable<IMobPath> GetAllPath(Vector3 grid);
        void SetOffset(Vector3 offset);

        bool Equals(IMobPath p);
    }
}
