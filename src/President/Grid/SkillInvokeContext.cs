using System;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;

namespace President.Grid {

	public class SkillInvokeContext {

		protected BuildingModel m_invokeBuilding;
		protected List<BuildingModel> m_targetBuildings;
		public System.Action OnComplete = () => {};
		public System.Action OnPrepare = () => {};
		public TimeSpan time;
		public CoinReward coinReward;
		protected StaffDef m_staff;

		public SkillInvokeContext (BuildingModel building, List<BuildingModel> targets, System.Action complete = null, System.Action prepare = null) {
			m_invokeBuilding = building;
			m_targetBuildings = targets;
			// Buildings without an active skill leave staff null; subclasses may set it instead.
			if(invokeBuilding.def.activeSkill != null){
				m_staff = invokeBuilding.def.activeSkill.descDef.staff;
			}
			if(prepare != null){
				// Callbacks are added to no-op defaults, so Prepare and Complete are safe to call
				// with none supplied.
				OnPrepare += prepare;
			}
			if(complete != null){
				OnComplete += complete;
			}
		}

		public BuildingModel invokeBuilding {
			get {
				return m_invokeBuilding;
			}
		}
		public List<BuildingModel> targetBuildings {
			get {
				return m_targetBuildings;
			}
		}
		public StaffDef staff {
			get {
				return m_staff;
			}
		}
		public virtual bool showCutInEffect {
			get {
				return true;
			}
		}

		public void Prepare () {
			OnPrepare ();
		}

		public void Complete () {
			OnComplete ();
		}

		public override string ToString () {
			// Null or empty targets print as an empty string.
			string targetsStr = !targetBuildings.IsNullOrEmpty () ? string.Join (",", targetBuildings.Select (x => x.ToString ()).ToArray ()) : string.Empty;
			return string.Format ("[SkillInvokeContext: invokeBuilding={0}, targetBuildings={1}, staff={2}]", invokeBuilding, targetsStr, staff);
		}

	}

	public class DefenseSkillInvokeContext : SkillInvokeContext {

		/// <summary>
		/// Defense skills have no targets and take staff from the caller, not the building's skill.
		/// </summary>
		public DefenseSkillInvokeContext (BuildingModel building, StaffDef staff) : base(building, new List<BuildingModel>()) {
			m_staff = staff;
		}

		public override bool showCutInEffect {
			get {
				return false;
			}
		}

	}

}
