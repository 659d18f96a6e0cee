/*
 * Area ability of the METEORITE type, shown in red with a progress bar. When deleted, it passes
 * itself and the user handed to DeleteInvoke, not the stored placer, to
 * MeteoriteActionExtensions.AreaMeteorite.
 */
using System;
using President.Networking;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
	[SubClass(AreaAbilityType.METEORITE)]
	public class MeteoriteAbilityModel : AreaAbilityModel
	{
		public MeteoriteAbilityModel()
		{
		}

        public MeteoriteAbilityModel(DateTime start, DateTime finish, RectArea area, string hash, UserModel user) : base(start, finish, area, hash, user)
		{
		}

		public override ColorModel effectColor {
			get { return new ColorModel(Color.red); }
		}

		public override bool showProgressBar {
			get { return true; }
		}

		// ===========================================================

		public override void DeleteInvoke(UserModel user)
		{
			MeteoriteActionExtensions.AreaMeteorite(user, this);
		}
	}
}
