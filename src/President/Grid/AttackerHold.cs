/*
 * Places the attacker 25 units above its current grid cell at unit scale, facing rotation 180,
 * with no animation or movement.
 */
using UnityEngine;

namespace President.Grid
{
    public class AttackerHold : AttackerState
    {
        private const float upperY = 25f;

        protected override void EnterImpl()
        {
            var target = GridFacade.GridToWorld(manager.currentGridPos);
            var appear = target + Vector3.up * upperY;
            transform.position = appear;
            transform.localScale = Vector3.one;
            manager.rotation = 180f;
        }
    }

}
