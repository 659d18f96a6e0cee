using System.Linq;
using UnityEngine;

namespace President.Grid
{
	public static class ParticleUtility
	{
		/// <summary>
		/// Plays every particle system under obj; true when none of them loops, so the effect ends
		/// by itself.
		/// </summary>
		public static bool AttachParticleAndReturnIsNoLoop(GameObject obj)
		{
			var systems = obj.GetComponentsInChildren<ParticleSystem>();
			foreach (var system in systems) {
				system.Play();
			}
			return systems.All(x => !x.loop);
		}
	}
}
