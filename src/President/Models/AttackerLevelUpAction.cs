/*
 * Records an attacker level change as a building-scoped action. The extension method builds it
 * from an attacker reference, a target level and a building, then hands it to the user's executor.
 * ExecuteImpl writes the level onto the user and marks the session dirty.
 */
namespace President.Models {
	[PresidentAction(ActionType.Attacker_levelUp)]	
	[MultiPlayAction(false)]
	public class AttackerLevelUpAction : BuildingAction {
		[SerializableField("attackerId")]
		protected Def<Defs.AttackerDef>.Ref m_attackerId;

		[SerializableField("level")]
		protected XorInt m_level;

		public AttackerLevelUpAction() {}
		public AttackerLevelUpAction(Def<Defs.AttackerDef>.Ref attacker, int level, BuildingModel building)
			: base(building) {
			m_attackerId = attacker;
			// The level is stored as XorInt and cast back to int when ExecuteImpl passes it to
			// UpdateAttackerLevel.
			m_level = (XorInt)level;
		}

		protected override bool DontManipulateVersion() {
			return true;
		}
		
		public override bool ExecuteImpl(UserModel user) {
			user.UpdateAttackerLevel(m_attackerId, (int)m_level);
			this.currentSession.SetDirty();
			return true;
		}
	}
}

namespace Core {
	using President;
	using President.Models;	

	static class AttackerLevelUpExtensions {
		public static AttackerLevelUpAction LevelUpAttacker(this IHasUserExecutor user, Def<President.Models.Defs.AttackerDef>.Ref attacker, int level, BuildingModel model) {
			var action = new AttackerLevelUpAction(attacker, level, model);
			return user.Execute(action);
		}
	}
}
