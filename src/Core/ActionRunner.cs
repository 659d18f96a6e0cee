/*
 * Replays a queue of recorded actions against a simulated clock, as a coroutine advanced once per
 * yield. The constructor sets the clock to the session area's start and queues the session's bet
 * actions in order. Forward maps elapsed wall time times rate onto that clock and runs each queued
 * action whose recorded offset, scaled by rate, has been reached. It also asks every mob to try a
 * hit whenever enough simulated time has passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using President.Models;
using President.Models.Defs;

namespace Core {
	internal class ActionRunner {
		public DateTime startAt { get; private set; }
		public DateTime endAt { get; private set; }
		public DateTime current { get; private set; }
		public float speed { get; set; }

		Queue<PresidentAction> m_actions;
		static Logger logger = new Logger("action_runner");

		public ActionRunner(Session session) {
			speed = 1.0f;
			startAt = session.areaSetting.startAt;
			endAt = session.areaSetting.endAt;
			current = startAt;

			m_actions = new Queue<PresidentAction>(session.betInfo.actions);
		}

		public IEnumerator Forward(double rate, double duration) {
			logger.Trace($"runner.forward: rate={rate} duration={duration}");

			var wstart = DateTime.Now;
			var pastTime = current;

			// The loop ends once current passes startAt plus duration/speed ms, e.g. duration
			// 10000 and speed 2 stop it after 5000 simulated ms.
			while (startAt.AddMilliseconds(duration / speed) > current) {
				// Only the front of the queue is checked, so an action behind a later-timed one
				// waits until that one is due; a throwing action is logged and skipped.
				while (m_actions.Count > 0 && startAt.AddMilliseconds(m_actions.Peek().RecordedAt * rate) <= current) {
					var action = m_actions.Dequeue();
					logger.Trace($"runner.forward: action.ExeceuteAt={action.ExecuteAt} action={action.ToString()}");
					try {
						action.Execute();
					}catch(Exception e) {
						logger.Error($"runner.forward: error={e}");
					}
				}

				// Simulated time is real elapsed time scaled by rate, e.g. 200 ms real at rate 3
				// puts current at startAt + 600 ms.
				current = startAt.AddMilliseconds(((DateTime.Now - wstart).TotalMilliseconds) * rate);

				if (pastTime < current) {
					logger.Trace($"runner.forward: currentDate={current} pastDate={pastTime} diffMs={(current - pastTime).Milliseconds} gutter={MobDef.MOB_HIT_THRESHOLD*rate}");
					// pastTime only advances when a hit pass runs, so gaps accumulate across
					// frames until they exceed MOB_HIT_THRESHOLD * rate.
					if ((current - pastTime).TotalMilliseconds > MobDef.MOB_HIT_THRESHOLD * rate) {
						foreach(var mob in MobController.Instance.mobs) {
							mob.TryActionHit();
						}
						pastTime = current;
					}
				}

				yield return null;
			}
		}
	}
}
