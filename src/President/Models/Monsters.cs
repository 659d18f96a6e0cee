/*
 * On each tick, asks every monster to check its grid position against the current session's user.
 */
using System;
using UnityEngine;

namespace President.Models
{
	public class Monsters : CollectionManager<MonsterModel>
	{
		public void OnTick(DateTime time)
		{
			foreach (MonsterModel monster in this)
			{
				monster.CheckGridPos(Session.current.user);
			}
		}
	}
}
