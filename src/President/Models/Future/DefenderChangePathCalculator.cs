/*
 * Periodically re-paths attackers that are chasing another attacker. It considers unlocked
 * attackers that have a valid target and a target attacker but are not yet ready to attack. The
 * one with the oldest lastPathAt schedules an event half a second after that time. Taking the
 * event re-paths every such attacker whose lastPathAt is no later than the chosen one, stamping it
 * with the current time and emitting CHANGE_TARGET_DEFENDER.
 */
using System;
using System.Linq;
using Core;
using UnityEngine;

namespace President.Models.Future
{
    public class DefenderChangePathCalculator : ProxyableCalculator<AttackerModel>
    {
        private Event cachedEvent = null;

        protected override void Take(AttackerModel attacker)
        {
            var attackers = Session.current.attackers;

            var targetAttackers = LockExtensions
                .Unlocked(Session.current.attackers)
                .Where(x =>
                    x.HasValidTarget(Session.current) &&
                    x.GetTargetAttacker(attackers) != null &&
                    !x.IsReadyForAttack(Session.current) &&
                    x.lastPathAt <= attacker.lastPathAt);

            foreach (var targetAttacker in targetAttackers)
            {
                targetAttacker.lastPathAt = TimeProvider.time;
                targetAttacker.Emit(AttackerModel.EventType.CHANGE_TARGET_DEFENDER);
            }

            cachedEvent = null;
        }

        private int lastGetEventFrame = -1;
        protected override Event GetNextEvent()
        {
            // The result is reused within one Unity frame; Take clears the cache so the next query
            // recomputes.
            if (lastGetEventFrame == Time.frameCount && cachedEvent != null)
            {
                return cachedEvent;
            }
            lastGetEventFrame = Time.frameCount;
            cachedEvent = null;

            var attackers = Session.current.attackers;

            var attacker = LockExtensions
                .Unlocked(Session.current.attackers)
                .Where(x => x.HasValidTarget(Session.current))
                .Where(x => x.GetTargetAttacker(attackers) != null)
                .Where(x => !x.IsReadyForAttack(Session.current))
                .MinOrDefault(x => x.lastPathAt);

            Event ret;
            if (attacker != null)
            {
                // Example: a lastPathAt of 10.0 s gives an event at 10.5 s.
                ret = new Event(attacker.lastPathAt + TimeSpan.FromSeconds(.5), attacker);
            }
            else
            {
                ret = Never;
            }

            cachedEvent = ret;
            return ret;
        }
    }
}
