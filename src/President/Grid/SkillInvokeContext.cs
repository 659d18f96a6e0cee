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

		// What PvPEventEffectState plays for the invocation: the skill's effects, the hp and credit
		// counts before (base) and after (detail), and where the shot leaves from. The invokers of
		// this version set none of these.
		public SkillDef skill;
		public SkillEffectBlock effect;
		public SkillInvokeDetail detail;
		public int baseHpCount;
		public int baseCreditCount;
		public UnityEngine.Vector3 shootPosition;
		public int sizeY;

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

	/// <summary>
	/// The effects a skill plays when it is invoked (PvPEventEffectState reads them): the state
	/// effect of the target building (the asset, and the node of the building's model it stands
	/// under), the use effects of the building's state, the default hp/credit block and the sound.
	/// </summary>
	public class SkillDef
	{
		public string effectState;
		public string effectStateNode;
		public string sound;
		public bool invocable;
		public SkillEffectBlock defaultBlock = new SkillEffectBlock();
		public List<SkillEffectBlock> stateEffects = new List<SkillEffectBlock>();

		/// <summary>
		/// The state effect's asset name when asset is true, else the node path in the building's
		/// model (empty: the model's root).
		/// </summary>
		public static string GetEffectState(Building building, SkillDef skill, bool asset = false)
		{
			return asset ? skill.effectState : skill.effectStateNode;
		}

		public static string GetPopupEffect(string popupType, bool plus)
		{
			return SkillFX.Popup.GetEffect(popupType, plus);
		}

		public static string GetSound(Building building, SkillDef skill)
		{
			return skill.sound;
		}

		public IEnumerable<SkillEffectBlock> GetAllStateEffects(Building building)
		{
			return stateEffects;
		}

		public bool CanInvoke()
		{
			return invocable;
		}
	}

	/// <summary>
	/// One block of a skill's effect: hp and credit as "target;effect", the effect asset, the
	/// popups, the sound ("play" plays the skill's sound) and the card drawn (null: none).
	/// </summary>
	public class SkillEffectBlock
	{
		public string hp;
		public string credit;
		public string effect;
		public string sound;
		public string cardDraw;
		public List<SkillPopup> popups;
	}

	public class SkillPopup
	{
		public string effectType;
	}

	/// <summary>
	/// The hp and credit counts after the skill; the context's base counts hold those before.
	/// </summary>
	public class SkillInvokeDetail
	{
		public int hpCount;
		public int creditCount;
	}

	public static class SkillFX
	{
		/// <summary>
		/// The popup effects by type: each type has one effect for a plus and one for a minus.
		/// </summary>
		public static class Popup
		{
			static readonly Dictionary<string, string[]> s_effects = new Dictionary<string, string[]>();

			public static readonly string[] popupTypes = s_effects.Keys.ToArray();

			public static string GetEffect(string popupType, bool plus)
			{
				return s_effects[popupType][plus ? 0 : 1];
			}
		}
	}
}
