/*
 * Read-only reply for DeckCostLimit. It holds the cost capacity from the capacity key, the
 * buildings placed in other areas as StorageBuildings, and the stocked buildings as a list of
 * FieldBuildingModel. No property has a setter, so the values are exposed exactly as they were
 * deserialized.
 */
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models.Apis
{
	/// <summary>
	/// DeckCostLimit用のレスポンスクラス
	/// </summary>
	public class DeckCostLimitModel
	{
		#region definitions
		#endregion	// definitions

		#region constant
		#endregion	// constant

		#region static member
		#endregion	// static member

		#region member
		/// 成長力に応じて変化する数値
		[SerializableField("capacity")]
		private int m_deckCostLimit;

		// 他のエリアにある敷地内に設置した建物
		[SerializableField("otherAreaBuildings")]
		private StorageBuildings m_otherAreaBuildings;

		// キャンプ中の建物を監視、バリデーション
		[SerializableField("stockBuildings")]
		private List<FieldBuildingModel> m_stockBuildings;
		#endregion	// member

		#region constructor

		public DeckCostLimitModel()
		{
		}
		#endregion	// constructor

		#region properties

		/// <summary>
		/// Exposes the value read from the capacity key under a different name.
		/// </summary>
		public int deckCostLimit{
			get { return m_deckCostLimit; }
		}

		public StorageBuildings otherAreaBuildings{
			get { return m_otherAreaBuildings; }
		}

		/// <summary>
		/// The list is returned as held, so callers that change it also change this model's copy.
		/// </summary>
		public List<FieldBuildingModel> stockBuildings{
			get{ return m_stockBuildings;}
		}
		#endregion	// properties

		#region static methods
		#endregion	// static methods

		#region methods
		#endregion	// methods

		#region protected methods
		#endregion	// protected methods

		#region private methods
		#endregion	// private methods

		#region callbacks
		#endregion	// callbacks
	}
}
