/*
 * Empty singleton component that adds no members to its base.
 */
using UnityEngine;

namespace President.Grid
{
    public class GridSelector : SingletonBehaviour<GridSelector>
    {
    }
}
