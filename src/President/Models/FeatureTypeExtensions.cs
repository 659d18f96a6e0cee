/*
 * Decides which feature types lock automatically: every FeatureType except the fifteen listed in
 * s_dontAutoLocks.
 */
using System;

namespace President.Models
{
    internal static class FeatureTypeExtensions
    {
        private static readonly FeatureType[] s_dontAutoLocks = new[]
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
            FeatureType.SCHEDULE_OPEN_BUILDING_STORAGE
        };

        /// <summary>
        /// Specify where only if it is needed to open the UI.
        /// </summary>
        public static bool ShouldLockAutomatically(this FeatureType type)
        {
            // IndexOf returns -1 for a type that is not listed, so any FeatureType added later
            // locks automatically unless it is also added to the array.
            return Array.IndexOf(s_dontAutoLocks, type) == -1;
        }
    }
}
