/*
 * Decides whether a feature type is locked automatically: every type is, except the ones listed in
 * a fixed exclusion array.
 */
using System;
using President.Models;

namespace Core
{
	static class LockRuleExtensions
	{
		private static readonly FeatureType[] s_dontAutoLocks = new FeatureType[]
		{
			FeatureType.COMMIT_PLOT,
			FeatureType.LIMIT_PLOT_AROUND_ROAD,
			FeatureType.LIMIT_PLOT_AROUND_HOUSE,
			FeatureType.LIMIT_PLOT_AROUND_RESOURCES,
			FeatureType.LIMIT_PLOT_CUSTOM,
			FeatureType.LIFTUP_ANIMATED_BUTTONS,
			FeatureType.AUTO_FOCUS_PLACABLE_POSITION,
			FeatureType.SHOW_QUEST_CLEAR,
			FeatureType.BUY_FREE,
			FeatureType.ACTIVE_SKILL,
			FeatureType.OPEN_GACHA,
			FeatureType.USE_GOLD,
			FeatureType.HIDE_PLOT_BUTTON,
			FeatureType.CREATE_MOB,
			FeatureType.SCHEDULE_OPEN_BUILDING_STORAGE,
		};

		public static bool ShouldLockAutomatically(this FeatureType type)
		{
			// Array.IndexOf scans linearly and returns -1 only when the type is absent, so any
			// enum value missing from the array yields true.
			return Array.IndexOf(s_dontAutoLocks,type) == -1;
		}
	}
}
