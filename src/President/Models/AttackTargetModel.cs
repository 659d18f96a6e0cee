/*
 * Holds one attack target for an attacker, either a building or another attacker, as serializable
 * references that are resolved against the session's collections only when asked. The two setters
 * clear the other reference, while each constructor sets just the one it receives. Position and
 * validity lookups check the attacker reference first. IsReadyForAttack checks the building first.
 * A target counts as valid only while it resolves and its hp is above zero.
 */
using System.Linq;
using System;
using UnityEngine;
using President.Models;
using President.Grid;

namespace President.Models {
	public class AttackTargetModel : ModelBase {

		/// <summary>
		/// Both references are optional, so a deserialized model may carry either, both or neither.
		/// </summary>
		[Optional]
		[SerializableField("building")]
		protected CollectionManager<BuildingModel>.Ref m_building;
		[Optional]
		[SerializableField("attacker")]
		protected CollectionManager<AttackerModel>.Ref m_attacker;

		public AttackTargetModel() {
		}
		public AttackTargetModel(CollectionManager<BuildingModel>.Ref building) {
			m_building = building;
		}

		public AttackTargetModel(CollectionManager<AttackerModel>.Ref attacker) {
			m_attacker = attacker;
		}

		// 攻撃対象の建物を取得する
		public BuildingModel GetTargetBuilding(Buildings buildings) {
			if (m_building == null) return null;
			return m_building.GetValue (buildings);
		}

		// 攻撃対象の識別子を取得する
		public string GetTargetHash() {
			// The building hash wins when both references are set, and an empty string comes back
			// when neither is.
			if (m_building != null) {
				return m_building.hash;
			}
			if (m_attacker != null) {
				return m_attacker.hash;
			}
			return string.Empty;
		}

		public void SetTargetBuilding(BuildingModel building) {
			m_building = new CollectionManager<BuildingModel>.Ref(building);
			m_attacker = null;
		}

		// 攻撃対象の召喚獣を取得する
		public AttackerModel GetTargetAttacker(Attackers attackers) {
			if (m_attacker == null) return null;
			return m_attacker.GetValue (attackers);
		}

		// 攻撃対象のpositionを取得する
		public Vector2 GetTargetGridPos(Session session) {
			// Falls back to the building and then to Vector2.zero, so a zero result can also mean
			// nothing resolved.
			if (m_attacker != null) {
				var attacker = m_attacker.GetValue (session.attackers);
				if (attacker != null) {
					return attacker.gridPos;
				}
			}
			if (m_building != null) {
				var building = m_building.GetValue (session.buildings);
				if (building != null) {
					return building.pos;
				}
			}
			return Vector2.zero;
		}

		public void SetTargetAttacker(AttackerModel attacker) {
			m_attacker = new CollectionManager<AttackerModel>.Ref(attacker);
			m_building = null;
		}

		// 攻撃目標に指定している対象が存在しているかチェック
		public bool HasValidTarget(Session session) {
			if (m_attacker != null) {
				// 攻撃対象が設定されている
				var attacker = m_attacker.GetValue (session.attackers);
				// A target that resolves but has hp of zero or less does not count.
				if (attacker != null && attacker.hp > 0) {
					return true;
				}
			}
			if (m_building != null) {
				var building = m_building.GetValue (session.buildings);
				if (building != null && building.hp > 0) {
					return true;
				}
			}
			return false;
		}

		// 攻撃目標をリセット
		public void Reset() {
			m_attacker = null;
			m_building = null;
		}

		public bool IsReadyForAttack(Session session, Vector2 gridPos) {
			BuildingModel targetBuilding = GetTargetBuilding (session.buildings);

			//攻撃対象がビルの場合
			if (targetBuilding != null) {
				RectArea targetRect = Core.BuildingGeometryExtensions.GetArea( targetBuilding);
				// The building rect grows by one cell on every side, so a 2x2 building at (4,4)
				// becomes rect(3,3,4,4) and any position from (3,3) to (6,6), diagonal corners
				// included, is in range.
				var GridCollisionRange = targetRect.GetExpandedArea(1);
				return GridCollisionRange.Contains (gridPos);
			} 

			// Reached only when no building resolves, so here a building target takes priority,
			// the reverse of GetTargetGridPos.
			AttackerModel targetAttacker = GetTargetAttacker (session.attackers);
			//攻撃対象が召喚獣とエンゲージしている
			if (targetAttacker != null) {
				RectArea targetRect = targetAttacker.GetArea ();
				return targetRect.GetExpandedArea (1).Contains (gridPos);
			}

			return false;
		}
	}
}
