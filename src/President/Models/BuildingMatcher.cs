/*
 * Filters buildings by an optional definition reference, an optional building type reference and a
 * completion state. Matching a BuildingDef checks only the two references, each a wildcard when
 * empty; matching a BuildingModel adds the state check, and First, FirstOrDefault and GetAll apply
 * that check to a sequence.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// 建物のコレクションから特定の建物を抽出するためのデータ構造です。
	/// </summary>
	[Describe("建物のコレクションから特定の建物を抽出するためのデータ構造です。")]
	public class BuildingMatcher
	{
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public BuildingMatcher() {
        }

        /// <summary>
        /// 建物のコレクションから特定の建物を抽出するためのマッチャを作成します。
        /// </summary>
        /// <param name="building">マッチさせる建物ID、無指定の場合は<c>Def</c>を<c>null</c>とします。</param>
        /// <param name="type">マッチさせる種別ID、無指定の場合は<c>type</c>を<c>null</c>とします。</param>
        /// <param name="state">マッチさせる状態、無指定の場合は<c>BuildingMatcherState.ANY</c>です。</param>
		public BuildingMatcher (Def<BuildingDef>.Ref building, Def<BuildingTypeDef>.Ref type, BuildingMatcherState state = BuildingMatcherState.ANY) {
			m_targetBuilding = building;
			m_targetType = type;
			m_state = state;
		}

		/// <summary>
		/// 建物をマッチさせるIDを取得します。
		/// </summary>
		[SerializableField("building"), Optional]
        private Def<BuildingDef>.Ref m_targetBuilding;

		/// <summary>
		/// 種別をマッチさせるIDを取得します。
		/// </summary>
		[SerializableField("type"), Optional]
        private Def<BuildingTypeDef>.Ref m_targetType;

		[SerializableField("state"), Optional]
		private BuildingMatcherState m_state;

		/// <summary>
		/// 建物をマッチさせます。
		/// </summary>
		/// <param name="building">建物</param>
		/// <returns>マッチ結果</returns>
		public bool Match(BuildingDef building) {
			// An empty reference acts as a wildcard, so a matcher with both empty accepts every
			// definition; when both are set, the definition and its type must both agree.
			return 
				(RefExtensions.IsEmpty(m_targetBuilding) || m_targetBuilding.Value == building) &&
				(RefExtensions.IsEmpty(m_targetType) || m_targetType.Value == building.type);
		}

		public string GetMatchName() {
			// Uses the definition's name when a definition reference is held and falls back to the
			// type's name otherwise.
			return m_targetBuilding == null ? m_targetType.Value.name : m_targetBuilding.Value.name;
		}

		[SerializableField("toBeGrown", "成長する予定の建物")]
		[Optional]
		[Obsolete]
		private bool m_toBeGrown;

		bool MatchState(BuildingModel building) {
			if (building == null) {
				return false;
			}
			// When the obsolete toBeGrown flag is set, buildings not marked toBeGrown are rejected
			// before the state is looked at.
			if (!building.toBeGrown && m_toBeGrown) {
				return false;
			}
			// ANY accepts regardless of completion; COMPLETED and INCOMPLETED accept only the
			// matching completed flag, and any other state value falls through to false.
			if (m_state == BuildingMatcherState.ANY) {
				return true;
			}
			if (building.completed && m_state == BuildingMatcherState.COMPLETED) {
				return true;
			}
			if (!building.completed && m_state == BuildingMatcherState.INCOMPLETED) {
				return true;
			}

			return false;
		}


		public bool Match(BuildingModel building) {
			if (building == null) {
				return false;
			}
			return Match(building.def) && MatchState(building);
		}

		public BuildingModel First (IEnumerable<BuildingModel> buildings) {
			// Enumerable.First throws when nothing matches; FirstOrDefault below returns null
			// instead.
			return buildings.First (x => Match(x));
		}

		public BuildingModel FirstOrDefault (IEnumerable<BuildingModel> buildings) {
			return buildings.FirstOrDefault (x => Match(x));
		}

		public IEnumerable<BuildingModel> GetAll (IEnumerable<BuildingModel> buildings) {
			// Where is deferred, so the filter runs again each time the result is enumerated.
			return buildings.Where (x => Match(x));
		}
	}
}
