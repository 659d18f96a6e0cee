/*
 * State that only switches the character to its idle animation.
 */
using UnityEngine;
using President.Attackers;

namespace President.Grid
{
    public class AttackerIdle : AttackerState
    {
        protected override void EnterImpl()
        {
            manager.Animate("idle");
        }
    }

}
