/*
 * Places a defender spawned by a defense building. Construction records the defender def, level,
 * position, the attacker it targets and the source building. It takes the ability hash from the
 * building's existing defense ability, or generates one. Prepare locks the source building.
 * Execute builds the new attacker model, creates or updates the building's defense ability, and
 * resets the targeted attacker's target. It then adds and announces the new attacker and marks the
 * session dirty.
 */
using President.Models;
using President.Models.Defs;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// ディフェンダーを配置
	/// </summary>
	[PresidentAction(ActionType.Attacker_putDefender, "ディフェンダーを配置")]
	[MultiPlayAction(false)]
	public class AttackerPutDefenderAction : ModelGeneratingAction<AttackerModel>
	{
		[SerializableField("attacker", "配置するアタッカー")]
		public Def<AttackerDef>.Ref m_attacker;
		[SerializableField("level", "配置するアタッカーのレベル")]
		public XorInt m_level;
		[SerializableField("target", "攻撃対象")]
		[TemporaryOptional]
		protected CollectionManager<AttackerModel>.Ref m_target;
		[SerializableField("x")]
		[TemporaryOptional]
		protected XorFloat m_x;
		[SerializableField("y")]
		[TemporaryOptional]
		protected XorFloat m_y;
		[SerializableField("building", "生成元の建物")]
		[TemporaryOptional]
		protected CollectionManager<BuildingModel>.Ref m_building;
		[SerializableField("abilityHash")]
		protected string m_abilityHash;

		public AttackerPutDefenderAction() { }
		public AttackerPutDefenderAction(AttackerDef attacker, int level, UnityEngine.Vector2 pos, AttackerModel target, BuildingModel building)
		{
			this.m_attacker = attacker.Reference;
			this.m_level = level;
			this.m_target = new CollectionManager<AttackerModel>.Ref(target);
			this.m_building = new CollectionManager<BuildingModel>.Ref(building);
			this.m_x = pos.x;
			this.m_y = pos.y;

			// Reusing an existing ability's hash ties this action to that ability. A fresh hash is
			// generated only when the building has none, and it is used if execute has to create
			// the ability.
			var defenseBuildingAbility = building.abilities.OfType<DefenseBuildingAbilityModel>().FirstOrDefault();
			if (defenseBuildingAbility == null)
			{
				this.m_abilityHash = HashGenerator.defaultGenerator.Generate();
			}
			else
			{
				this.m_abilityHash = defenseBuildingAbility.hash;
			}
		}

		public override bool PrepareImpl(UserModel context)
		{
			var building = this.m_building.GetValue(this.currentSession.buildings);
			this.Lock(building);
			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			// The model is built before the lookups. When the target lookup fails, the building's
			// ability changes have already been applied but no attacker is added.
			var attackerModel = new AttackerModel(this.m_hash, this.m_attacker.Value, this.m_level, user, this.m_x, this.m_y, this.m_target, this.m_building);
			var building = this.m_building.GetValue(user.buildings);
			if (building == null)
			{
				return false;
			}

			DefenseBuildingAbilityModel ability;
			using (currentSession.buildings.Modify(building, false))
			{
				// カウントアップ
				ability = building.defenseBuildingAbility;
				// DefenseBuildingAbilityModel がなかったら作る。
				if (ability == null)
				{
					// The ability ends effectTime after this action's time. For example, time
					// 12:00:00 with an effectTime of 5 minutes ends at 12:05:00. StartDefense runs
					// only when the ability is first created here.
					var endedAt = time + building.defenseParam.effectTime;
					ability = new DefenseBuildingAbilityModel(time, endedAt, this.m_abilityHash);
					building.abilities.Add(ability);
					building.StartDefense();
				}
				ability.lastDefenseActionAt = TimeProvider.time;
				// Counts every defender created under this ability, one per executed action.
				ability.createDefenderCount += 1;
			}

			var target = this.m_target.GetValue(this.currentSession.attackers);
			if (target == null)
			{
				return false;
			}

			target.ResetTarget();

			this.currentSession.attackers.Add(attackerModel);
			this.currentSession.attackers.Emit(Attackers.EventType.CREATE, attackerModel);

			this.currentSession.SetDirty();

			return true;
		}
	}
}
