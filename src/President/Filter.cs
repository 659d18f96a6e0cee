using System;
using System.Collections.Generic;

namespace President
{
	/// <summary>
	/// FREE is 0 and the default; the levels run from 1 to 3.
	/// </summary>
	public enum FilterLevel
	{
		FREE = 0,
		LEVEL_1 = 1,
		LEVEL_2 = 2,
		LEVEL_3 = 3,
	}

	/// <summary>
	/// level param = FREE, LEVEL_1, LEVEL_2, LEVEL_3
	/// </summary>
	public class Filter
	{
		public event Action OnStateChanged;

		/// <summary>
		/// Holds one entry per SetFilter call. Duplicates are kept, so each call needs its own
		/// RemoveFilter.
		/// </summary>
		List<FilterLevel> settingFilter;

		public Filter ()
		{
			this.settingFilter = new List<FilterLevel> ();
			// The empty handler lets OnStateChanged be raised without a null check.
			this.OnStateChanged = delegate {
				
			};
		}

		public Filter (Action handler)
		{
			this.settingFilter = new List<FilterLevel> ();
			this.OnStateChanged = delegate {
				
			};
			this.OnStateChanged += handler;
		}

		public FilterLevel isLevel {
			get {
				// An empty list gives FREE. Enum order FREE < LEVEL_1 < LEVEL_2 < LEVEL_3 makes the highest
				// setting win.
				var filter = FilterLevel.FREE;
				foreach (FilterLevel setting in this.settingFilter) {
					filter = filter < setting ? setting : filter;
				}
				return filter;
			}
		}

		public Filter SetFilter (FilterLevel filter)
		{
			FilterLevel prevFilter = this.isLevel;
			this.settingFilter.Add (filter);

			if (this.isLevel != prevFilter) {
				this.OnStateChanged ();
			}

			return this;
		}

		public Filter RemoveFilter (FilterLevel filter)
		{
			FilterLevel prevFilter = this.isLevel;
			if (!this.settingFilter.Contains (filter)) {
				throw new InvalidOperationException ();
			}
			// Removes only one occurrence.
			this.settingFilter.Remove (filter);
			if (prevFilter != this.isLevel) {
				this.OnStateChanged ();
			}


			return this;
		}

		public bool PermissionLevel (FilterLevel filter = FilterLevel.FREE)
		{
			// True when the active level is no stricter than the given one. With LEVEL_1 active,
			// PermissionLevel(LEVEL_1) is true and PermissionLevel() is false.
			return this.isLevel <= filter;
		}

		public void Clear ()
		{
			// Does not raise OnStateChanged, even if the level drops.
			this.settingFilter.Clear ();
		}
	}
}
