/*
 * Attacker state with no behaviour beyond the base AttackerState.
 */
using UnityEngine;
using President.Attackers;

namespace President.Grid
{
    public class AttackerFindTarget : AttackerState
    {
    }

}
