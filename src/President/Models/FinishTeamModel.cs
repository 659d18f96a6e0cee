/*
 * Read-only per-team result record holding the team's players, five raw totals (population, coins,
 * flags, head-office buyout and area) and a point value for each of those five. The serializer
 * fills every field, and totalPoint combines the five point values into one score. CreateDummy
 * builds a sample instance from a UserModel without any serialized data.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	public class FinishTeamModel
	{
		[SerializableField ( "players", "チームに参加しているプレイヤー" )]
		List< FinishPlayerModel > m_players;

		[SerializableField ( "population", "人口" )]
		int m_population;

		[SerializableField ( "coin", "取得コイン" )]
		int m_coin;

		[SerializableField ( "flag", "フラッグ" )]
		int m_flag;

		[SerializableField ( "buyUpHeadOffice", "本社買収" )]
		bool m_buyUpHeadOffice;

		[SerializableField ( "area", "面積" )]
		int m_area;

		[SerializableField ( "populationPoint", "人口ポイント" )]
		int m_populationPoint;

		[SerializableField ( "coinPoint", "取得コインポイント" )]
		int m_coinPoint;

		[SerializableField ( "flagPoint", "フラッグポイント" )]
		int m_flagPoint;

		[SerializableField ( "buyUpHeadOfficePoint", "本社買収ポイント" )]
		int m_buyUpHeadOfficePoint;

		[SerializableField ( "areaPoint", "面積ポイント" )]
		int m_areaPoint;

		public List< FinishPlayerModel > players { get { return m_players; } }

		public int population { get { return m_population; } }

		public int coin { get { return m_coin; } }

		public int flag { get { return m_flag; } }

		public bool buyUpHeadOffice { get { return m_buyUpHeadOffice; } }

		public int area { get { return m_area; } }

		public int populationPoint { get { return m_populationPoint; } }

		public int coinPoint { get { return m_coinPoint; } }

		public int flagPoint { get { return m_flagPoint; } }

		public int buyUpHeadOfficePoint { get { return m_buyUpHeadOfficePoint; } }

		public int areaPoint { get { return m_areaPoint; } }

		public int totalPoint
		{
			get
			{
				var result = populationPoint +
					coinPoint +
					flagPoint +
					buyUpHeadOfficePoint +
					areaPoint;

				// Sums the five point fields and clamps a negative total to zero, so 100 + 0 + 0 +
				// 0 + (-150) gives 0 rather than -50; there is no upper clamp.
				return result >= 0 ? result : 0;
			}
		}

		/// <summary>
		/// とりあえずViewのサンプルとして利用するための適当にデータを作る
		/// </summary>
		/// <returns>ダミーのModel</returns>
		public static FinishTeamModel CreateDummy(UserModel user)
		{
			var dummy = new FinishTeamModel();
			// Enumerable.Repeat yields the same FinishPlayerModel instance three times, so all
			// three list entries refer to one object built from user.
			dummy.m_players = new List<FinishPlayerModel>(Enumerable.Repeat(new FinishPlayerModel(user), 3));
			dummy.m_population = user.population.currentPeople;
			dummy.m_coin = 0;
			dummy.m_flag = 0;
			dummy.m_buyUpHeadOffice = false;
			dummy.m_area = 100;

			// Point fields mirror the raw values one to one here, so the dummy's totalPoint equals
			// the user's current population plus 100.
			dummy.m_populationPoint = dummy.m_population;
			dummy.m_coinPoint = 0;
			dummy.m_flagPoint = 0;
			dummy.m_buyUpHeadOfficePoint = 0;
			dummy.m_areaPoint = dummy.m_area;

			return dummy;
		}
	}
}
