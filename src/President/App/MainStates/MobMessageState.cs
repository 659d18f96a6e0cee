/*
 * Base state for a mob's message balloon. Setup stores the mob and mission before entry; entering
 * subscribes OnMobEvent to the MobController and leaving unsubscribes, so subclasses overriding
 * these must call base. The base handler ignores other mobs' events and returns to in-game when
 * its own mob is destroyed.
 */
using UnityEngine;
using President.Grid;
using President.Models;
using President.Networking;

namespace President.App.MainStates
{
	public class MobMessageState : PlayingState
	{
		protected Mob m_mob;
		protected MissionModel m_mission;

		public void Setup(Mob mob, MissionModel mission)
		{
			m_mob = mob;
			m_mission = mission;
		}

		protected override void EnterImpl()
		{
			Singleton<MobController>.Instance.OnEvent += OnMobEvent;
		}

		protected override void LeaveImpl()
		{
			Singleton<MobController>.Instance.OnEvent -= OnMobEvent;
		}

		protected virtual void OnMobEvent(MobController.MobEvent e)
		{
			if (e.mob != m_mob) return;

			if (e.type == MobController.MobEvent.Type.DESTROY)
			{
				Enter<InGameState>();
			}
		}
	}
}
