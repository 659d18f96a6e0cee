/*
 * Reply model for the end of an attack. rank, destroyed count, rewards and stars come from the
 * reply and are held as XorInt, which the properties turn into int. attackableCount carries no
 * serialization attribute, so it stays 0 until the caller sets it. Two factories build instances
 * without a reply: CreateDummy fills fixed debug values, and CreateTutorialReward builds a
 * tutorial result from a scene's rewards and marks it with isTutorial.
 */
using System.Collections.Generic;

namespace President.Models.Apis.Attack
{
	/// <summary>
	/// 攻撃終了レスポンス
	/// </summary>
	public class AttackFinishModel
	{
		#region member
		/// <summary>
		/// 総合結果防御者の勝敗にも使われる
		/// </summary>
		[SerializableFieldAttribute( "rank","総合結果" )]
		private XorInt m_rank;
		/// <summary>
		/// 破壊した建物数（被害数）
		/// </summary>
		[SerializableFieldAttribute( "buildingsAttackedCount", "破壊した建物数" )]
		private XorInt m_destroyCount;
		/// <summary>
		/// 破壊可能な建物数
		/// </summary>
		private int m_attackableCount;
		/// <summary>
		/// 入手した報酬
		/// 多分アイテムしか入ってこない
		/// </summary>
		[SerializableFieldAttribute( "itemsAcquired", "獲得アイテム" )]
		private List<Reward> m_rewards;
		/// <summary>
		/// 入手したスター数
		/// 防衛にも使われる
		/// </summary>
		[SerializableFieldAttribute( "star", "獲得スター数" )]
		private XorInt m_stars;
		#endregion	// member

		#region properties
		/// <summary>
		/// 獲得したランク
		/// </summary>
		public int rank{ get{ return m_rank; } }

		/// <summary>
		/// 破壊した数
		/// </summary>
		public int destroyCount{ get{ return this.m_destroyCount;} }

		/// <summary>
		/// 破壊可能な数
		/// </summary>
		public int attackableCount
		{
			// Not read from the reply; set by the caller after the model is built.
			get { return m_attackableCount; }
			set { m_attackableCount = value; }
		}

		/// <summary>
		/// 報酬
		/// </summary>
		public List<Reward> rewards{ get{ return m_rewards;} }
		/// <summary>
		/// 獲得スター数
		/// </summary>
		public int stars{ get{ return m_stars;} }
		/// <summary>
		/// チュートリアルか
		/// </summary>
		public bool isTutorial
		{
			// Only CreateTutorialReward in this class sets it, so models built any other way read
			// false.
			get; private set;
		}
		#endregion	// properties

		#region create methods
		/// <summary>
		/// デバッグ作成
		/// </summary>
		/// <returns></returns>
		public static AttackFinishModel CreateDummy()
		{
			// The XorInt fields take plain ints here through implicit conversion. stars and
			// attackableCount are left unset.
			AttackFinishModel model = new AttackFinishModel();

			model.m_rank = 5;
			model.m_destroyCount = 99;

			// One ItemReward instance is added to the list twice, so both entries refer to the
			// same object.
			ItemReward item = new ItemReward();
			item.item = Def<Models.Defs.ItemDef>.Get(1);
			item.value = 999;

			model.m_rewards = new List<Reward>();
			model.m_rewards.Add(item);
			model.m_rewards.Add(item);

			// The list ends up with four entries: the shared item twice, then battle points, then
			// coins.
			BattlePointReward bp = new BattlePointReward();
			bp.value = 9999;
			model.m_rewards.Add(bp);

			CoinReward coin = new CoinReward();
			coin.value = 999999;
			model.m_rewards.Add(coin);

			return model;
		}

		/// <summary>
		/// チュートリアル結果作成
		/// </summary>
		/// <returns>The tutorial reward.</returns>
		public static AttackFinishModel CreateTutorialReward(Models.Defs.SceneDef scene, int destroyCount)
		{
			// Uses rank 5, three stars and the caller's destroyCount. attackableCount stays 0.
			AttackFinishModel model = new AttackFinishModel ();

			model.m_rank = 5;
			model.m_destroyCount = destroyCount;
			// Assigns the list returned by scene.rewards directly rather than building a new one.
			model.m_rewards = scene.rewards;
			model.m_stars = 3;
			model.isTutorial = true;

			return model;
		}
		#endregion	// create methods
	}
}
