/*
 * Defines mission conditions about buildings. BuildingCondition holds optional references to a
 * building definition and a building parameter, plus an optional window on a building's need time.
 * It supplies the shared description, icon, progress filter and target lookup. Each subclass below
 * adds an IStaticSerializable.Deserialize that fills these fields from a dictionary, and overrides
 * GetCurrentValue to count from its own source: either the user's live buildings or counts kept by
 * user.missions. MoveBuildingCondition and CompleteBuildingCategoryGroupCondition derive from
 * TargetUserCondtion directly and match by building id and type, or by store category group,
 * instead.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Message;
using President.Models.Defs;

namespace President.Models
{
	public class BuildingCondition : TargetUserCondtion, IPlacementCondition
	{
		/// <summary>
		/// Optional building definition this condition tracks. When null, CanProgress accepts any
		/// building and GetTarget falls back to m_buildingParameter.
		/// </summary>
		[Optional, SerializableField("buildingId")]
		protected	Def<BuildingDef>.Ref		m_building;
		/// <summary>
		/// Optional building parameter. GetTarget uses it only when m_building is null, and
		/// FindBuildingParamCondition counts by it.
		/// </summary>
		[Optional, SerializableField("buildingParamId")]
		protected	Def<BuildingParameterDef>.Ref	m_buildingParameter;
		/// <summary>
		/// Lower bound on a building's need time in CanProgress; TimeSpan.Zero means no lower
		/// bound.
		/// </summary>
		[Optional, SerializableField("overTime")]
		protected	TimeSpan m_overTime = TimeSpan.Zero;

		/// <summary>
		/// Upper bound on need time; zero means no upper bound. Both bounds are inclusive, so a
		/// need time equal to either one passes.
		/// </summary>
		[Optional, SerializableField("underTime")]
		protected	TimeSpan m_underTime = TimeSpan.Zero;

		public BuildingCondition()
		{
		}

		public BuildingDef building
		{
			// Resolves the reference on every read and returns null when no building reference was
			// loaded.
			get	{	return	m_building == null ? null : m_building.Value;	}
		}

		public BuildingParameterDef buildingParameter
		{
			get	{	return	m_buildingParameter == null ? null : m_buildingParameter.Value;	}
		}

		public TimeSpan overTime
		{
			get{return m_overTime;}
		}

		public TimeSpan underTime
		{
			get{return m_underTime;}
		}

		public override	string	GetDescription()
		{
			// Picks the incrementable or plain trigger template. It fills {0} with the building
			// name (empty when none is set) and {1} with the target value, then passes the result
			// through AddPlural with that same target value.
			return	string.Format(!incrementable ?
			               GameString.GetString( Common_msg.MISSION_TRIGGER_BUILDING ) :
			               GameString.GetString( Common_msg.MISSION_TRIGGER_INCREMENTABLE_BUILDING),
			               this.building == null ? string.Empty : this.building.name, 
			               this.GetTargetValue()).AddPlural(GetTargetValue(), string.Empty);
		}

		public	override string		GetProgressDescription( MissionModel mission )
		{
			// Incrementable conditions show the progress the mission has stored for this condition
			// against value. The other branch counts the user's completed buildings of this def,
			// so it needs m_building to be set.
			if (this.incrementable) {
				var fmt = GameString.GetString (Common_msg.MISSION_INCREMENTABLE_COUNT);
				var c = mission.GetProgress (this).value;
				return string.Format (fmt, c, this.value);
			} else {
				var fmt = GameString.GetString( Common_msg.MISSION_AREA_USER_BUILDING_COUNT );
				var completedCount = mission.parent.user.buildings.completedBuildingsCounter.Count( m_building.Value );
				return	string.Format( fmt, building.name, completedCount ).AddPlural( completedCount, string.Empty );
			}
		}


		public	override	SpriteRepresentation	GetIcon()
		{
			return	building == null ? null : building.icon;
		}

		public	override int GetCurrentValue( UserModel user )
		{
			// Counts completed buildings of m_building in the user's completed-building counter;
			// m_building must be non-null here.
			return	user.buildings.completedBuildingsCounter.Count( m_building.Value );
		}

		public override bool CanProgress( object param )
		{
			// Params that are not a BuildingModel go straight to the base check. A building must
			// match the configured def (any def when none is set) and fall inside the need-time
			// window before the base check runs.
			BuildingModel bm = param as BuildingModel;
			if (bm == null) {
				return base.CanProgress (param);
			}
			if (building != null && building != bm.def) {
				return false;
			}
			// Zero disables a bound. With overTime 10 min and underTime 1 h, a need time of 5 min
			// or 2 h returns false, while 30 min goes on to the base check. With only overTime 10
			// min set, 2 h passes.
			if (this.overTime > TimeSpan.Zero && this.underTime > TimeSpan.Zero) {
				if (bm.GetNeedTime () < this.overTime || bm.GetNeedTime () > this.underTime) {
					return	false;
				}
			} else if (this.overTime > TimeSpan.Zero) {
				if (bm.GetNeedTime () < this.overTime) {
					return	false;
				}
			} else if (this.underTime > TimeSpan.Zero) {
				if (bm.GetNeedTime () > this.underTime) {
					return	false;
				}
			}
			return base.CanProgress (param);
		}

		public virtual BuildingModel GetTarget (UserModel user)
		{
			// Returns the last completed building, in user.buildings order, whose def matches
			// m_building, or else whose parameter matches m_buildingParameter. Returns null when
			// neither reference is set or nothing matches.
			if (m_building != null) {
				return user.buildings.Where (x => x.def == m_building.Value && x.completed).LastOrDefault ();
			} else if (m_buildingParameter != null) {
				return user.buildings.Where (x => x.buildingParam == m_buildingParameter.Value && x.completed).LastOrDefault ();
			} else {
				return null;
			}
		}

		public override void	Validate()
		{
		}
	}

	[StaticSerializable]
	[SubClass(ConditionType.START_PLOT_BUILDING)]
	public class StartPlotBuildingCondition : BuildingCondition, IStaticSerializable
	{
		public StartPlotBuildingCondition ()
		{
		}

		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			// Reads optional keys; a missing key leaves its field at the default, such as Zero for
			// the time bounds. If o is not a Dictionary<string, object>, items is null and the
			// first TryGetValue throws. The other BuildingCondition subclasses below read the same
			// seven keys the same way.
			var items = o as Dictionary<string, object>;
			object dat = null;
			if ( items.TryGetValue( "buildingId", out dat ) )
			{
				m_building = new Def<BuildingDef>.Ref(new XorInt( Convert.ToInt32(dat), ctx ));
			}
			if ( items.TryGetValue( "buildingParamId", out dat ) )
			{
				m_buildingParameter = new Def<BuildingParameterDef>.Ref(new XorInt( Convert.ToInt32(dat), ctx ));
			}
			if ( items.TryGetValue( "overTime", out dat ) )
			{
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof( TimeSpan ), dat);
			}
			if ( items.TryGetValue( "underTime", out dat ) )
			{
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof( TimeSpan ), dat);
			}
			// id, value and incrementable are base-class members, so they are filled here along
			// with the building fields.
			if (items.TryGetValue ("id", out dat)) {
				id = Convert.ToInt32(dat);
			}

			if (items.TryGetValue ("value", out dat)) {
				m_value = new XorInt( Convert.ToInt32(dat), ctx );
			}

			if (items.TryGetValue ("incrementable", out dat)) {
				incrementable = Convert.ToBoolean(dat);
			}
		}

		public	override	int GetCurrentValue( UserModel user )
		{
			// Counts from the started-plot record on user.missions instead of from completed
			// buildings; needs m_building set.
			return	user.missions.GetStartPlotCount( m_building.Value );
		}
	}

	[SubClass(ConditionType.MOVE_BUILDING)]
	[StaticSerializable]
	public class MoveBuildingCondition : TargetUserCondtion, IStaticSerializable , IPlacementCondition
	{
		/// <summary>
		/// Optional def filter, combined with m_buildingType by matcher; either may be absent.
		/// </summary>
		[Optional, SerializableField("buildingId")]
		protected	Def<BuildingDef>.Ref	m_buildingId;
		[Optional, SerializableField("buildingType")]
		protected	Def<BuildingTypeDef>.Ref		m_buildingType;

		public MoveBuildingCondition ()
		{
		}

		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var items = o as Dictionary<string, object>;
			object dat = null;
			if ( items.TryGetValue( "buildingId", out dat ) )
			{
				m_buildingId = new Def<BuildingDef>.Ref(new XorInt( Convert.ToInt32(dat), ctx ));
			}
			if ( items.TryGetValue( "buildingType", out dat ) )
			{
				m_buildingType = new Def<BuildingTypeDef>.Ref(new XorInt( Convert.ToInt32(dat), ctx ));
			}
			if (items.TryGetValue ("id", out dat)) {
				id = Convert.ToInt32(dat);
			}

			if (items.TryGetValue ("value", out dat)) {
			m_value = new XorInt( Convert.ToInt32(dat), ctx );
			}

			if (items.TryGetValue ("incrementable", out dat)) {
			incrementable = Convert.ToBoolean(dat);
			}
		}

		protected	BuildingMatcher	matcher
		{
			// Builds a new BuildingMatcher on every read from the current id and type references
			// with state ANY, so description, count and target all apply the same filter.
			get	{	return	new BuildingMatcher( m_buildingId, m_buildingType, BuildingMatcherState.ANY );	}
		}

		public override	string	GetDescription()
		{
			var fmt = GameString.GetString( Common_msg.MISSION_TRIGGER_MOVE_BUILDING );
			return	string.Format( fmt, matcher.GetMatchName() );
		}

		public	override	int	GetCurrentValue( UserModel user )
		{
			// The count comes from the moves recorded on user.missions for buildings this matcher
			// accepts.
			return	user.missions.GetMoveCount( this.matcher );
		}

		public BuildingModel GetTarget (UserModel user)
		{
			// Searches only the buildings returned by user.buildings.Own(user). This method is
			// separate from BuildingCondition.GetTarget, since this class does not derive from
			// BuildingCondition.
			return	matcher.FirstOrDefault( user.buildings.Own( user ) );
		}
	}

	[SubClass(ConditionType.RELEASE_OBSTACLE)]
	[StaticSerializable]
	public class ReleaseObstacleCondition : BuildingCondition, IStaticSerializable
	{
		public ReleaseObstacleCondition ()
		{
		}
		 
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var items = o as Dictionary<string, object>;
			object dat = null;
			if ( items.TryGetValue( "buildingId", out dat ) )
			{
				m_building = new Def<BuildingDef>.Ref(new XorInt( Convert.ToInt32(dat), ctx ));
			}
			if ( items.TryGetValue( "buildingParamId", out dat ) )
			{
				m_buildingParameter = new Def<BuildingParameterDef>.Ref(new XorInt( Convert.ToInt32(dat), ctx ));
			}
			if ( items.TryGetValue( "overTime", out dat ) )
			{
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof( TimeSpan ), dat);
			}
			if ( items.TryGetValue( "underTime", out dat ) )
			{
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof( TimeSpan ), dat);
			}
			if (items.TryGetValue ("id", out dat)) {
				id = Convert.ToInt32(dat);
			}

			if (items.TryGetValue ("value", out dat)) {
				m_value = new XorInt( Convert.ToInt32(dat), ctx );
			}

			if (items.TryGetValue ("incrementable", out dat)) {
				incrementable = Convert.ToBoolean(dat);
			}
		}

		public override	string	GetDescription()
		{
			var fmt = GameString.GetString( Common_msg.MISSION_TRIGGER_RELEASE_OBSTACLE );
			// Dereferences m_building directly, so unlike the base description it requires a
			// building reference and has no incrementable or plural form.
			return	string.Format( fmt, m_building.Value.name );
		}

		public override string GetProgressDescription(MissionModel mission)
		{
			// An empty string means no progress text for this condition.
			return string.Empty;
		}

		public	override	int	GetCurrentValue( UserModel user )
		{
			// Counts obstacles removed as recorded on user.missions for this def.
			return	user.missions.GetRemoveObstacleCount( m_building.Value );
		}

		public override BuildingModel GetTarget (UserModel user)
		{
			// Searches the current session's buildings rather than the user's own list. It takes
			// the last one of the configured def whose area lies inside the user's buildable area.
			return	Session.current.buildings.LastOrDefault( x => x.def == m_building.Value && user.buildings.buildableArea.Contains( x.GetArea() ) );
		}
	}

	[StaticSerializable]
	[SubClass(ConditionType.COMPLETE_BUILDING_CATEGORY_GROUP)]
	public class CompleteBuildingCategoryGroupCondition : TargetUserCondtion, IStaticSerializable
	{
		/// <summary>
		/// Store category group whose completed buildings are counted.
		/// </summary>
		[SerializableField("categoryGroupId")]
		protected	Def<StoreCategoryGroupDef>.Ref		m_group;

		public CompleteBuildingCategoryGroupCondition ()
		{
		}

		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var items = o as Dictionary<string, object>;
			object dat = null;
			// This key is required: the indexer throws KeyNotFoundException when it is absent,
			// unlike the optional keys read with TryGetValue.
			dat = items[ "categoryGroupId" ];
			m_group = new Def<StoreCategoryGroupDef>.Ref(new XorInt( Convert.ToInt32(dat), ctx ));
			if (items.TryGetValue ("id", out dat)) {
				id = Convert.ToInt32(dat);
			}

			if (items.TryGetValue ("value", out dat)) {
				m_value = new XorInt( Convert.ToInt32(dat), ctx );
			}

			if (items.TryGetValue ("incrementable", out dat)) {
				incrementable = Convert.ToBoolean(dat);
			}
		}

		public override	string	GetDescription()
		{
			// Empty description and null icon, so this condition shows neither text nor sprite.
			return	string.Empty;
		}

		public override	SpriteRepresentation	GetIcon()
		{
			return	null;
		}

		public override int GetCurrentValue( UserModel user )
		{
			// Counts come from user.missions for completed buildings in this store category group.
			return	user.missions.GetCompleteBuildingStoreCategoryCount( m_group.Value );
		}
	}

	[SubClass(ConditionType.PROMOTE_BUILDING)]
	[StaticSerializable]
	public class PromoteBuildingCondition : BuildingCondition, IStaticSerializable
	{
		public PromoteBuildingCondition ()
		{
		}

		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var items = o as Dictionary<string, object>;
			object dat = null;
			if ( items.TryGetValue( "buildingId", out dat ) )
			{
				m_building = new Def<BuildingDef>.Ref(new XorInt( Convert.ToInt32(dat), ctx ));
			}
			if ( items.TryGetValue( "buildingParamId", out dat ) )
			{
				m_buildingParameter = new Def<BuildingParameterDef>.Ref(new XorInt( Convert.ToInt32(dat), ctx ));
			}
			if ( items.TryGetValue( "overTime", out dat ) )
			{
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof( TimeSpan ), dat);
			}
			if ( items.TryGetValue( "underTime", out dat ) )
			{
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof( TimeSpan ), dat);
			}
			if (items.TryGetValue ("id", out dat)) {
				id = Convert.ToInt32(dat);
			}

			if (items.TryGetValue ("value", out dat)) {
				m_value = new XorInt( Convert.ToInt32(dat), ctx );
			}

			if (items.TryGetValue ("incrementable", out dat)) {
				incrementable = Convert.ToBoolean(dat);
			}
		}

		public override	string	GetDescription()
		{
			var fmt = GameString.GetString( Common_msg.MISSION_TRIGGER_PROMOTE_BUILDING );
			// Same form as the obstacle description; needs m_building set.
			return	string.Format( fmt, m_building.Value.name );
		}

		public override string GetProgressDescription(MissionModel mission)
		{
			return string.Empty;
		}

		public	override	int	GetCurrentValue( UserModel user )
		{
			// Counts promotions recorded on user.missions for this def.
			return	user.missions.GetPromoteBuildingCount( m_building.Value );
		}
	}

	[SubClass(ConditionType.BUILDING)]
	[StaticSerializable]
	public class FindBuildingCondition : BuildingCondition, IStaticSerializable
	{
		public FindBuildingCondition ()
		{
		}

		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var items = o as Dictionary<string, object>;
			object dat = null;
			if ( items.TryGetValue( "buildingId", out dat ) )
			{
				m_building = new Def<BuildingDef>.Ref(new XorInt( Convert.ToInt32(dat), ctx ));
			}
			if ( items.TryGetValue( "buildingParamId", out dat ) )
			{
				m_buildingParameter = new Def<BuildingParameterDef>.Ref(new XorInt( Convert.ToInt32(dat), ctx ));
			}
			if ( items.TryGetValue( "overTime", out dat ) )
			{
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof( TimeSpan ), dat);
			}
			if ( items.TryGetValue( "underTime", out dat ) )
			{
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof( TimeSpan ), dat);
			}
			if (items.TryGetValue ("id", out dat)) {
				id = Convert.ToInt32(dat);
			}

			if (items.TryGetValue ("value", out dat)) {
				m_value = new XorInt( Convert.ToInt32(dat), ctx );
			}

			if (items.TryGetValue ("incrementable", out dat)) {
				incrementable = Convert.ToBoolean(dat);
			}
		}

		public	override	int	GetCurrentValue( UserModel user )
		{
			// Counts live buildings of the def that are completed, not marked toBePromoted and
			// available. For example, three completed buildings, one of them toBePromoted, give 2.
			return	user.buildings.Gets( m_building.Value ).Count( x => x.completed && !x.toBePromoted && x.available );
		}
	}

	[SubClass(ConditionType.BUILDING_PARAM)]
	[StaticSerializable]
	public class FindBuildingParamCondition : BuildingCondition, IStaticSerializable
	{
		public FindBuildingParamCondition ()
		{
		}

		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var items = o as Dictionary<string, object>;
			object dat = null;
			if ( items.TryGetValue( "buildingId", out dat ) )
			{
				m_building = new Def<BuildingDef>.Ref(new XorInt( Convert.ToInt32(dat), ctx ));
			}
			if ( items.TryGetValue( "buildingParamId", out dat ) )
			{
				m_buildingParameter = new Def<BuildingParameterDef>.Ref(new XorInt( Convert.ToInt32(dat), ctx ));
			}
			if ( items.TryGetValue( "overTime", out dat ) )
			{
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof( TimeSpan ), dat);
			}
			if ( items.TryGetValue( "underTime", out dat ) )
			{
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof( TimeSpan ), dat);
			}
			if (items.TryGetValue ("id", out dat)) {
				id = Convert.ToInt32(dat);
			}

			if (items.TryGetValue ("value", out dat)) {
				m_value = new XorInt( Convert.ToInt32(dat), ctx );
			}

			if (items.TryGetValue ("incrementable", out dat)) {
				incrementable = Convert.ToBoolean(dat);
			}
		}

		public	override	int	GetCurrentValue( UserModel user )
		{
			// Looks up buildings of the parameter's own building def, then keeps those with this
			// exact parameter that are completed, not toBePromoted and have enough resource. Needs
			// m_buildingParameter set.
			return	user.buildings.Gets( m_buildingParameter.Value.building ).Count( x => x.buildingParam == m_buildingParameter.Value && x.completed && !x.toBePromoted && x.hasEnoughResource );
		}
	}

	[SubClass(ConditionType.CONNECTED_TO_ROAD_BUILDING)]
	[StaticSerializable]
	public class IsConnectToRoadBuildingCondition : BuildingCondition, IStaticSerializable
	{
		public IsConnectToRoadBuildingCondition ()
		{
		}

		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var items = o as Dictionary<string, object>;
			object dat = null;
			if ( items.TryGetValue( "buildingId", out dat ) )
			{
				m_building = new Def<BuildingDef>.Ref(new XorInt( Convert.ToInt32(dat), ctx ));
			}
			if ( items.TryGetValue( "buildingParamId", out dat ) )
			{
				m_buildingParameter = new Def<BuildingParameterDef>.Ref(new XorInt( Convert.ToInt32(dat), ctx ));
			}
			if ( items.TryGetValue( "overTime", out dat ) )
			{
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof( TimeSpan ), dat);
			}
			if ( items.TryGetValue( "underTime", out dat ) )
			{
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof( TimeSpan ), dat);
			}
			if (items.TryGetValue ("id", out dat)) {
				id = Convert.ToInt32(dat);
			}

			if (items.TryGetValue ("value", out dat)) {
				m_value = new XorInt( Convert.ToInt32(dat), ctx );
			}

			if (items.TryGetValue ("incrementable", out dat)) {
				incrementable = Convert.ToBoolean(dat);
			}
		}

		public override	int	GetCurrentValue( UserModel user )
		{
			// Counts completed buildings of the def that are connected to a road.
			return	user.buildings.Gets( m_building.Value ).Count( x => x.completed && x.isConnectedToRoad );
		}
	}

	[SubClass(ConditionType.NOT_CONNECTED_TO_ROAD_BUILDING)]
	[StaticSerializable]
	public class IsNotConnectToRoadBuildingCondition : BuildingCondition, IStaticSerializable
	{
		public IsNotConnectToRoadBuildingCondition ()
		{
		}

		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var items = o as Dictionary<string, object>;
			object dat = null;
			if ( items.TryGetValue( "buildingId", out dat ) )
			{
				m_building = new Def<BuildingDef>.Ref(new XorInt( Convert.ToInt32(dat), ctx ));
			}
			if ( items.TryGetValue( "buildingParamId", out dat ) )
			{
				m_buildingParameter = new Def<BuildingParameterDef>.Ref(new XorInt( Convert.ToInt32(dat), ctx ));
			}
			if ( items.TryGetValue( "overTime", out dat ) )
			{
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof( TimeSpan ), dat);
			}
			if ( items.TryGetValue( "underTime", out dat ) )
			{
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof( TimeSpan ), dat);
			}
			if (items.TryGetValue ("id", out dat)) {
				id = Convert.ToInt32(dat);
			}

			if (items.TryGetValue ("value", out dat)) {
				m_value = new XorInt( Convert.ToInt32(dat), ctx );
			}

			if (items.TryGetValue ("incrementable", out dat)) {
				incrementable = Convert.ToBoolean(dat);
			}
		}

		public override	int	GetCurrentValue( UserModel user )
		{
			// Counts every building of the def not connected to a road. There is no completed
			// filter, so buildings that are not completed count too.
			return	user.buildings.Gets( m_building.Value ).Count( x => !x.isConnectedToRoad );
		}

		public override	string	GetDescription()
		{
			// Requires m_building; the format takes only the building name.
			var fmt = GameString.GetString( Common_msg.MISSION_TRIGGER_NOT_CONNECTED_TO_ROAD_BUILDING );
			return	string.Format( fmt, building.name );
		}

		public override string GetProgressDescription(MissionModel mission)
		{
			return string.Empty;
		}
	}
}
