/*
 * Defines the mission conditions that measure a user's buildings. Each is a subclass of
 * BuildingCondition registered under its own ConditionType through the SubClass attribute. Each
 * class fills its fields in Deserialize from a string-keyed dictionary, then reports progress
 * through GetCurrentValue by querying the user's buildings (EntryObjectCondition takes its
 * buildings from Session.current). Several classes override GetTargetValue to return 1 and return
 * only 0, 1 or the configured value, so they act as pass/fail checks. Some also give a localized
 * description, an empty progress text, or a GetTarget that picks one BuildingModel for the
 * mission.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using President.Models.Defs;
using Message;
using System.Linq;

namespace President.Models
{
	using Def = President.Models.Defs;
	/// <summary>
	///  Mission condtion for creating building.
	/// </summary>
	[SubClass(ConditionType.CREATE_BUILDING)]
	[StaticSerializable]
	public class CreateBuildingCondition : BuildingCondition, IStaticSerializable {

		#region IStaticSerializable
		/// <summary>
		/// o must be a Dictionary&lt;string, object&gt;; otherwise `as` yields null and the first
		/// TryGetValue throws NullReferenceException. Every key here is optional, and a missing key
		/// leaves that field unchanged. Convert.ToInt32 accepts boxed long, double or numeric
		/// strings; a non-numeric string throws FormatException, and a value outside int range
		/// throws OverflowException.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var data = o as Dictionary<string, object>;
			object obj = null;
			if (data.TryGetValue("buildingId", out obj))
				m_building = new Def<Defs.BuildingDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			// The building parameter reference is read the same way as buildingId, from an integer
			// id wrapped in an XorInt built with ctx.
			if (data.TryGetValue("buildingParamId", out obj))
				m_buildingParameter = new Def<Defs.BuildingParameterDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			// Time limits go through ObjSerializer.DeserializeTimeSpan; the cast assumes it
			// returns a boxed TimeSpan and throws InvalidCastException otherwise.
			if (data.TryGetValue("overTime", out obj))
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("underTime", out obj))
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("id", out obj))
				id = Convert.ToInt32(obj);
			if (data.TryGetValue("value", out obj))
				m_value = new XorInt(Convert.ToInt32(obj), ctx);
			// Convert.ToBoolean takes a bool, a number (nonzero is true) or the strings
			// "True"/"False"; other strings throw FormatException.
			if (data.TryGetValue("incrementable", out obj))
				incrementable = Convert.ToBoolean(obj);
		}
		#endregion

		/// <summary>
		/// Progress is the number of uncompleted buildings recorded in uncompletedBuildingsCounter
		/// for the def resolved from m_building. It depends on buildingId having been deserialized.
		/// </summary>
		public override int GetCurrentValue(UserModel user) {
			return user.buildings.uncompletedBuildingsCounter.Count(m_building.Value);
		}
	}

	/// <summary>
	///  Mission condtion for ready building.
	/// </summary>
	[SubClass(ConditionType.READY_BUILDING)]
	[StaticSerializable]
	public class ReadyBuildingCondition : BuildingCondition, IStaticSerializable {

		#region IStaticSerializable
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var data = o as Dictionary<string, object>;
			object obj = null;
			if (data.TryGetValue("buildingId", out obj))
				m_building = new Def<Defs.BuildingDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			if (data.TryGetValue("buildingParamId", out obj))
				m_buildingParameter = new Def<Defs.BuildingParameterDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			if (data.TryGetValue("overTime", out obj))
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("underTime", out obj))
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("id", out obj))
				id = Convert.ToInt32(obj);
			if (data.TryGetValue("value", out obj))
				m_value = new XorInt(Convert.ToInt32(obj), ctx);
			if (data.TryGetValue("incrementable", out obj))
				incrementable = Convert.ToBoolean(obj);
		}
		#endregion

		/// <summary>
		/// Counts every building of the def returned by Gets whose available flag is set, so
		/// buildings that exist but are not available add nothing.
		/// </summary>
		public override int GetCurrentValue(UserModel user) {
			return user.buildings.Gets(m_building.Value).Where(x => x.available).Count();
		}
	}

	/// <summary>
	///  Mission condtion for completing building.
	/// </summary>
	[SubClass(ConditionType.COMPLETE_BUILDING)]
	[StaticSerializable]
	public class CompleteBuildingCondition : BuildingCondition, IStaticSerializable {

		#region IStaticSerializable
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var data = o as Dictionary<string, object>;
			object obj = null;
			if (data.TryGetValue("buildingId", out obj))
				m_building = new Def<Defs.BuildingDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			if (data.TryGetValue("buildingParamId", out obj))
				m_buildingParameter = new Def<Defs.BuildingParameterDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			if (data.TryGetValue("overTime", out obj))
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("underTime", out obj))
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("id", out obj))
				id = Convert.ToInt32(obj);
			if (data.TryGetValue("value", out obj))
				m_value = new XorInt(Convert.ToInt32(obj), ctx);
			if (data.TryGetValue("incrementable", out obj))
				incrementable = Convert.ToBoolean(obj);
		}
		#endregion

		/// <summary>
		/// Mirrors CreateBuildingCondition, but reads completedBuildingsCounter, so progress is the
		/// count of finished buildings of this def.
		/// </summary>
		public override int GetCurrentValue(UserModel user) {
			return user.buildings.completedBuildingsCounter.Count(m_building.Value);
		}
	}

	/// <summary>
	///  Mission condtion for releasing building
	/// </summary>
	[SubClass(ConditionType.RELEASE_BUILDING)]
	[StaticSerializable]
	public class ReleaseBuildingCondition : BuildingCondition, IStaticSerializable {

		#region IStaticSerializable
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var data = o as Dictionary<string, object>;
			object obj = null;
			if (data.TryGetValue("buildingId", out obj))
				m_building = new Def<Defs.BuildingDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			if (data.TryGetValue("buildingParamId", out obj))
				m_buildingParameter = new Def<Defs.BuildingParameterDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			if (data.TryGetValue("overTime", out obj))
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("underTime", out obj))
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("id", out obj))
				id = Convert.ToInt32(obj);
			if (data.TryGetValue("value", out obj))
				m_value = new XorInt(Convert.ToInt32(obj), ctx);
			if (data.TryGetValue("incrementable", out obj))
				incrementable = Convert.ToBoolean(obj);
		}
		#endregion

		/// <summary>
		/// A fixed target of 1 matches GetCurrentValue, which returns only 0 or 1.
		/// </summary>
		public override int GetTargetValue() {
			return 1;
		}
		public override int GetCurrentValue(UserModel user) {
			// A condition whose building reference does not resolve cannot be checked, so it fails
			// loudly with the condition id instead of reporting 0.
			if (building == null) {
				throw new InvalidOperationException("Release mission target not Found. condtion id " + id);
			}

			// The list holds every promoted form of the building, and the building itself is
			// added, so owning the base building or any later form satisfies the release.
			var allPromoteBuild = Defs.BuildingPromotionDef.GetAllPromoteBuilding(building);
			allPromoteBuild.Add(building);

			// Returns 1 if any def in the list has at least one instance that is neither a
			// BlankBuildingModel nor marked toBePromoted. For example, if the user holds only a
			// blank placeholder for the base def and nothing for its promotions, the result is 0.
			return allPromoteBuild.Any(b => user.buildings.Gets(b).Any(x => !(x is BlankBuildingModel) && !x.toBePromoted)) ? 1 : 0;
		}
	}

	/// <summary>
	///  Mission condtion for entry building.
	/// </summary>
	[SubClass(ConditionType.ENTRY_BUILDING)]
	[StaticSerializable]
	public class EntryBuildingCondition : BuildingCondition, IStaticSerializable {

		#region IStaticSerializable
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var data = o as Dictionary<string, object>;
			object obj = null;
			if (data.TryGetValue("buildingId", out obj))
				m_building = new Def<Defs.BuildingDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			if (data.TryGetValue("buildingParamId", out obj))
				m_buildingParameter = new Def<Defs.BuildingParameterDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			if (data.TryGetValue("overTime", out obj))
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("underTime", out obj))
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("id", out obj))
				id = Convert.ToInt32(obj);
			if (data.TryGetValue("value", out obj))
				m_value = new XorInt(Convert.ToInt32(obj), ctx);
			if (data.TryGetValue("incrementable", out obj))
				incrementable = Convert.ToBoolean(obj);
		}
		#endregion

		/// <summary>
		/// Returns 1 when at least one building of this def lies in an area contained in the user's
		/// buildableArea, and 0 otherwise. The number of matching buildings is not counted.
		/// </summary>
		public override int GetCurrentValue(UserModel user) {
			return user.buildings.Gets(building).Any(x =>
				 user.buildings.buildableArea.Contains(x.GetArea())) ? 1 : 0;
		}
	}

	/// <summary>
	///  Mission condtion for entry finding building.
	/// </summary>
	[SubClass(ConditionType.ENTRY_OBJECT)]
	[StaticSerializable]
	public class EntryObjectCondition : BuildingCondition, IStaticSerializable {

		#region IStaticSerializable
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var data = o as Dictionary<string, object>;
			object obj = null;
			if (data.TryGetValue("buildingId", out obj))
				m_building = new Def<Defs.BuildingDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			if (data.TryGetValue("buildingParamId", out obj))
				m_buildingParameter = new Def<Defs.BuildingParameterDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			if (data.TryGetValue("overTime", out obj))
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("underTime", out obj))
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("id", out obj))
				id = Convert.ToInt32(obj);
			if (data.TryGetValue("value", out obj))
				m_value = new XorInt(Convert.ToInt32(obj), ctx);
			if (data.TryGetValue("incrementable", out obj))
				incrementable = Convert.ToBoolean(obj);
		}
		#endregion

		/// <summary>
		/// Buildings come from Session.current rather than from user, while the area test still
		/// uses user.buildings.buildableArea. Each candidate must also have def equal to building,
		/// on top of what Gets returns.
		/// </summary>
		public override int GetCurrentValue(UserModel user) {
			return Session.current.buildings.Gets(building).Any(x =>
				x.def == building && user.buildings.buildableArea.Contains(x.GetArea())) ? 1 : 0;
		}
	}

	/// <summary>
	///  Mission condtion for ranging up building.
	/// </summary>
	[SubClass(ConditionType.UPGRADE_BUILDING)]
	[StaticSerializable]
	public class RankUpBuildingCondition : BuildingCondition, IStaticSerializable {

		#region IStaticSerializable
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var data = o as Dictionary<string, object>;
			object obj = null;
			if (data.TryGetValue("buildingId", out obj))
				m_building = new Def<Defs.BuildingDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			if (data.TryGetValue("buildingParamId", out obj))
				m_buildingParameter = new Def<Defs.BuildingParameterDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			if (data.TryGetValue("overTime", out obj))
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("underTime", out obj))
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("id", out obj))
				id = Convert.ToInt32(obj);
			if (data.TryGetValue("value", out obj))
				m_value = new XorInt(Convert.ToInt32(obj), ctx);
			if (data.TryGetValue("incrementable", out obj))
				incrementable = Convert.ToBoolean(obj);
		}
		#endregion

		/// <summary>
		/// Starter buildings use the housing upgrade message and all others use the building
		/// upgrade message; either way building.name fills the first format slot.
		/// </summary>
		public override string GetDescription() {
			string s = GameString.GetString(building.IsStarter() ? Common_msg.MISSION_TRIGGER_UPGRADE_HOUSING : Common_msg.MISSION_TRIGGER_UPGRADE_BUILDING);
			return string.Format(s, building.name);
		}
		public override int GetTargetValue() {
			return 1;
		}
		/// <summary>
		/// Unlike ReleaseBuildingCondition, the building itself is not added to the list, so only
		/// its promoted forms count. Candidates come from Own(user) and must not be marked
		/// toBePromoted. If GetAllPromoteBuilding returns an empty list, the result is 0.
		/// </summary>
		public override int GetCurrentValue(UserModel user) {
			if (building == null) {
				throw new InvalidOperationException("Upgrade mission target not Found. condtion id " + id);
			}
			return Defs.BuildingPromotionDef.GetAllPromoteBuilding(building).Any(pb => // progress value(0 or 1) is decided by whether at least one of building that has same def is exists.
				 user.buildings.Own(user).Any(x => x.def == pb && !x.toBePromoted)) ? 1 : 0;
		}
	}

	/// <summary>
	///  Mission condtion for levelup building.
	/// </summary>
	[SubClass(ConditionType.LEVELUP_BUILDING)]
	[StaticSerializable]
	public class LevelUpBuildingCondition : BuildingCondition, IStaticSerializable, IPlacementCondition {
		#region SerializationField
		/// <summary>
		/// Required building level, 1 when the "buildinglevel" key is absent. It drives both the
		/// description choice and the level test in GetCurrentValue.
		/// </summary>
		[SerializableField("buildinglevel"), Optional]
		protected XorInt m_buildingLevel = 1;
		#endregion

		#region IStaticSerializable
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var data = o as Dictionary<string, object>;
			object obj = null;
			if (data.TryGetValue("buildinglevel", out obj))
				m_buildingLevel = new XorInt(Convert.ToInt32(obj), ctx);
			if (data.TryGetValue("buildingId", out obj))
				m_building = new Def<Defs.BuildingDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			if (data.TryGetValue("buildingParamId", out obj))
				m_buildingParameter = new Def<Defs.BuildingParameterDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			if (data.TryGetValue("overTime", out obj))
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("underTime", out obj))
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("id", out obj))
				id = Convert.ToInt32(obj);
			if (data.TryGetValue("value", out obj))
				m_value = new XorInt(Convert.ToInt32(obj), ctx);
			if (data.TryGetValue("incrementable", out obj))
				incrementable = Convert.ToBoolean(obj);
		}
		#endregion

		/// <summary>
		/// Read-only access to the required level, exposed for callers outside this class.
		/// </summary>
		public int buildingLevel {
			get { return m_buildingLevel; }
		}

		public override string GetDescription() {

			string strDesc = string.Empty;

			// A required level above 1 uses the level-up message with the name and the level, so a
			// level of 3 formats as (name, 3). A level of 1 or below uses the rank-up message with
			// the name only.
			if (m_buildingLevel > 1) {

				string str = GameString.GetString(Common_msg.MISSION_TRIGGER_LEVELUP_BUILDING);

				strDesc = string.Format(str, building.name, m_buildingLevel);
			}
			else {

				string str = GameString.GetString(Common_msg.MISSION_TRIGGER_RANKUP_BUILDING);

				strDesc = string.Format(str, building.name);
			}



			return strDesc;
		}

		/// <summary>
		/// No progress text is shown for this condition.
		/// </summary>
		public override string GetProgressDescription(MissionModel mission) {
			return string.Empty;
		}

		/// <summary>
		/// The target is 1, but GetCurrentValue returns a count that can exceed it when several
		/// buildings qualify.
		/// </summary>
		public override int GetTargetValue() {
			return 1;
		}

		/// <summary>
		/// Level decides the result only when the first argument's level is strictly higher. When
		/// it is equal or lower, GetCurrentPeople is compared instead. For example, level 2 with 5
		/// people against level 3 with 4 people gives a positive result, because the people count
		/// decides.
		/// </summary>
		private class MaxBuildingLevel : IComparer<BuildingModel> {
			public int Compare(BuildingModel max, BuildingModel next) {
				int compare;

				compare = max.level.CompareTo(next.level);
				if (compare <= 0)
					return max.GetCurrentPeople().CompareTo(next.GetCurrentPeople());
				else
					return compare;
			}
		}

		/// <summary>
		/// Picks the user's building of this def chosen by MaxOrDefault with the comparer. If the
		/// user owns none, it looks for a promotion whose to is this building and searches by that
		/// promotion's mainBuilding parameter. The first such promotion in GetAll order is used.
		/// The result is null when both searches find nothing.
		/// </summary>
		public override BuildingModel GetTarget(UserModel user) {
			var result = user.buildings.Where(x => x.def == m_building.Value).MaxOrDefault(new MaxBuildingLevel());

			if (result == null) {
				var beforeBuilding = Def<Defs.BuildingPromotionDef>.GetAll().Where(x => x.to == building).Select(x => x.mainBuilding).FirstOrDefault();
				if (beforeBuilding != null) {
					result = user.buildings.Where(x => x.buildingParam == beforeBuilding).MaxOrDefault(new MaxBuildingLevel());
				}
			}

			return result;
		}

		/// <summary>
		/// Counts buildings of this def that are completed, not toBePromoted, have enough resource
		/// and are at or above the required level. For example, with a required level of 2, one
		/// completed building at level 3 and one at level 1 give 1.
		/// </summary>
		public override int GetCurrentValue(UserModel user) {
			if (building == null) {
				throw new InvalidOperationException("Levelup mission target not Found. condtion id " + id);
			}
			return user.buildings.Gets(m_building.Value).Where(x => x.completed && !x.toBePromoted && x.hasEnoughResource && x.level >= m_buildingLevel).Count();
		}
	}

	/// <summary>
	/// Mission condition of having broken building issue.
	/// </summary>
	[SubClass(ConditionType.HAS_BROKEN)]
	[StaticSerializable]
	public class HasBrokenCondition : BuildingCondition, IStaticSerializable, IPlacementCondition {
		#region IStaticSerializable
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var data = o as Dictionary<string, object>;
			object obj = null;
			if (data.TryGetValue("buildingId", out obj))
				m_building = new Def<Defs.BuildingDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			if (data.TryGetValue("buildingParamId", out obj))
				m_buildingParameter = new Def<Defs.BuildingParameterDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			if (data.TryGetValue("overTime", out obj))
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("underTime", out obj))
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("id", out obj))
				id = Convert.ToInt32(obj);
			if (data.TryGetValue("value", out obj))
				m_value = new XorInt(Convert.ToInt32(obj), ctx);
			if (data.TryGetValue("incrementable", out obj))
				incrementable = Convert.ToBoolean(obj);
		}
		#endregion

		/// <summary>
		/// Shares its message key with HasNotBrokenCondition.
		/// </summary>
		public override string GetDescription() {
			return GameString.GetString(Common_msg.MISSION_TRIGGER_HAS_BROKEN);
		}

		/// <summary>
		/// No progress text is shown for this condition.
		/// </summary>
		public override string GetProgressDescription(MissionModel mission) {
			return string.Empty;
		}

		public override int GetTargetValue() {
			return 1;
		}

		/// <summary>
		/// If any of the user's own buildings reports IsBrokenRestore(false), the result is the
		/// configured value, otherwise 0. With value 1 and one broken building the result is 1; the
		/// number of broken buildings does not scale it.
		/// </summary>
		public override int GetCurrentValue(UserModel user) {
			return user.buildings.userBuildings[user].Where(x => x.IsBrokenRestore(false)).Count() > 0 ? this.value : 0;
		}
	}

	/// <summary>
	/// Mission condition of having not broken issue(now).
	/// </summary>
	[SubClass(ConditionType.HAS_NOT_BROKEN)]
	[StaticSerializable]
	public class HasNotBrokenCondition : BuildingCondition, IStaticSerializable, IPlacementCondition {
		#region IStaticSerializable
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var data = o as Dictionary<string, object>;
			object obj = null;
			if (data.TryGetValue("buildingId", out obj))
				m_building = new Def<Defs.BuildingDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			if (data.TryGetValue("buildingParamId", out obj))
				m_buildingParameter = new Def<Defs.BuildingParameterDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			if (data.TryGetValue("overTime", out obj))
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("underTime", out obj))
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("id", out obj))
				id = Convert.ToInt32(obj);
			if (data.TryGetValue("value", out obj))
				m_value = new XorInt(Convert.ToInt32(obj), ctx);
			if (data.TryGetValue("incrementable", out obj))
				incrementable = Convert.ToBoolean(obj);
		}
		#endregion

		/// <summary>
		/// Uses the same MISSION_TRIGGER_HAS_BROKEN text as HasBrokenCondition.
		/// </summary>
		public override string GetDescription() {
			return GameString.GetString(Common_msg.MISSION_TRIGGER_HAS_BROKEN);
		}

		public override string GetProgressDescription(MissionModel mission) {
			return string.Empty;
		}

		/// <summary>
		/// Points the mission at the first broken building in userBuildings[user] order, or null
		/// when none is broken.
		/// </summary>
		public override BuildingModel GetTarget(UserModel user) {
			return user.buildings.userBuildings[user].Where(x => x.IsBrokenRestore(false)).FirstOrDefault();
		}

		/// <summary>
		/// The inverse of HasBrokenCondition: it returns the configured value when no building
		/// reports IsBrokenRestore(false), and 0 as soon as one does.
		/// </summary>
		public override int GetCurrentValue(UserModel user) {
			return user.buildings.userBuildings[user].Where(x => x.IsBrokenRestore(false)).Count() > 0 ? 0 : value;
		}
	}

	/// <summary>
	/// Mission condition of having building that have a specific skill.
	/// </summary>
	[SubClass(ConditionType.PASSIVE_SKILL_BUILDING)]
	[StaticSerializable]
	public class PassiveSkillBuildingCondition : BuildingCondition, IStaticSerializable, IPlacementCondition {
		/// <summary>
		/// The passive skill a building must have. Unlike the other fields, it must be present in
		/// the data.
		/// </summary>
		[SerializableField("skillType")]
		protected PassiveSkillType m_type;

		/// <summary>
		/// Parameterless constructor; m_type keeps its default until Deserialize runs.
		/// </summary>
		public PassiveSkillBuildingCondition() {
		}

		#region IStaticSerializable
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var data = o as Dictionary<string, object>;
			object obj = null;
			// The indexer, not TryGetValue, is used, so missing "skillType" data throws
			// KeyNotFoundException before any other field is read.
			obj = data["skillType"];
			// The deserialized enum is unboxed to int and then cast to PassiveSkillType, so the
			// value returned must be a boxed int.
			m_type = (PassiveSkillType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(PassiveSkillType), obj);
			if (data.TryGetValue("buildingId", out obj))
				m_building = new Def<Defs.BuildingDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			if (data.TryGetValue("buildingParamId", out obj))
				m_buildingParameter = new Def<Defs.BuildingParameterDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			if (data.TryGetValue("overTime", out obj))
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("underTime", out obj))
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
			if (data.TryGetValue("id", out obj))
				id = Convert.ToInt32(obj);
			if (data.TryGetValue("value", out obj))
				m_value = new XorInt(Convert.ToInt32(obj), ctx);
			if (data.TryGetValue("incrementable", out obj))
				incrementable = Convert.ToBoolean(obj);
		}
		#endregion

		public PassiveSkillType type { get { return m_type; } }

		public override int GetTargetValue() {
			return 1;
		}

		/// <summary>
		/// Returns the configured value when any of the user's buildings has the skill given by
		/// type through HasAnySkill, otherwise 0. More than one matching building still yields the
		/// same value.
		/// </summary>
		public override int GetCurrentValue(UserModel user) {
			return user.buildings.userBuildings[user].Where(x => x.HasAnySkill(type)).Count() > 0 ? this.value : 0;
		}
	}
}
