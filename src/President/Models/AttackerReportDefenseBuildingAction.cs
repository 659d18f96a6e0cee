/*
 * Reports the action's own target building to a defense building. Construction stores the defense
 * building in m_building. It takes an ability hash from the reported building's first defense
 * ability, or generates a fresh one. Prepare locks both buildings. Execute creates or refreshes
 * the defense building's ability and flags it reported. It then emits ATTACKER_REPORT on the
 * reported building and, for local actions only, issues a breakdown of it.
 */
using President.Models;
using System.Linq;
using Core;

namespace President.Models
{
	/// <summary>
	/// 防衛施設に通報
	/// </summary>
	[PresidentAction(ActionType.Attacker_reportDefenseBuilding, "防衛施設に通報")]
	[MultiPlayAction(false)]
	public class AttackerReportDefenseBuildingAction : SingleTargetAction<BuildingModel>
	{
		[SerializableField("building", "通報先の建物")]
		[TemporaryOptional]
		protected CollectionManager<BuildingModel>.Ref m_building;
		[SerializableField("abilityHash")]
		protected string m_abilityHash;

		public AttackerReportDefenseBuildingAction() { }
		public AttackerReportDefenseBuildingAction(BuildingModel building, BuildingModel target)
			: base(building)
		{
			this.m_building = new CollectionManager<BuildingModel>.Ref(target);
			// The hash is read from the reported building, not from the defense building, and it
			// is used only if execute has to create the defense ability.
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

			var myBuilding = this.GetValue(this.currentSession.buildings);
			this.Lock(myBuilding);
			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var target = this.target.GetValue(this.currentSession.buildings);

			var building = this.m_building.GetValue(this.currentSession.buildings);
			DefenseBuildingAbilityModel ability;
			using (currentSession.buildings.Modify(building, false))
			{
				// カウントアップ
				ability = building.defenseBuildingAbility;
				// DefenseBuildingAbilityModel がなかったら作る。
				if (ability == null)
				{
					var endedAt = time + building.defenseParam.effectTime;
					ability = new DefenseBuildingAbilityModel(time, endedAt, this.m_abilityHash);
					building.abilities.Add(ability);
				}
				ability.lastDefenseActionAt = TimeProvider.time;
				ability.reported = true;
			}

			target.Emit(BuildingModel.EventType.ATTACKER_REPORT, null);

			// Only a locally originated report issues the breakdown action; remote copies of this
			// action skip it.
			if (!this.isRemoteAction)
			{
				user.BreakdownBuilding(target);
			}

			this.currentSession.SetDirty();

			return true;
		}
	}
}
