/*
 * Base type for attacker states, binding the generic State to Attacker so each state reaches its
 * owner through manager.
 */
using UnityEngine;

namespace President.Grid
{
    public class AttackerState : State<Attacker>
    {
    }

}
