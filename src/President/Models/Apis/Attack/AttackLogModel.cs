using System;
using System.Collections.Generic;

namespace President.Models.Apis.Attack
{
	/// <summary>
	/// 攻撃リスト取得　レスポンス
	/// </summary>
	public class AttackLogModel
	{
		#region member
		/// <summary>
		/// ユーザー
		/// </summary>
		[SerializableField( "user", "ユーザー" )]
		protected UserRelationshipModel m_user;
		/// <summary>
		/// 攻撃ID
		/// </summary>
		[SerializableField( "userAttackId", "攻撃のID" )]
		protected int m_userAttackId;
		/// <summary>
		/// 攻撃日時
		/// </summary>
		[SerializableField( "attackTime", "攻撃日時" )]
		protected DateTime m_attackTime;
		/// <summary>
		/// 開発ポイント
		/// </summary>
		[SerializableField( "developPoint", "増減したDevelopPoint" )]
		protected int m_developPoint;
		/// <summary>
		/// コイン
		/// </summary>
		[SerializableField( "coin", "増減したコイン" )]
		[TemporaryOptional]
		protected int m_coin;
		/// <summary>
		/// アイテム
		/// </summary>
		[SerializableField( "items", "奪われたアイテム" )]
		[TemporaryOptional]
		private List<Reward> m_items = new List<Reward>();
		#endregion	// member

		#region properties
		/// <summary>
		/// ユーザー　
		/// </summary>
		public UserRelationshipModel user{ get{ return m_user;} }
		/// <summary>
		/// 攻撃ID
		/// </summary>
		public int userAttackId{ get{ return m_userAttackId;} }
		/// <summary>
		/// 攻撃日
		/// </summary>
		public DateTime attackTime{ get{ return m_attackTime;} }
		/// <summary>
		/// 開発ポイント
		/// </summary>
		public int developPoint{ get{ return m_developPoint;} }
		/// <summary>
		/// コイン
		/// </summary>
		public int coin{ get{ return m_coin;} }
		/// <summary>
		/// アイテム
		/// </summary>
		public List<Reward> items{ get{ return m_items;} }
		#endregion	// properties

		#region methods
		/// <summary>
		/// デバッグ用作成
		/// </summary>
		/// <returns></returns>
		public static AttackLogModel CreateDummy()
		{
			// Debug entry dated one hour and one second before TimeProvider.time, with the fields
			// below.
			AttackLogModel model = new AttackLogModel();
			model.m_user = UserRelationshipModel.CreateDummy();
			model.m_attackTime = TimeProvider.time - TimeSpan.FromHours(1) - TimeSpan.FromSeconds(1);
			// These fields hold the change, not a total, so a loss is negative: here 10 develop
			// points and 20 coins.
			model.m_developPoint = -10;
			model.m_coin = -20;
			model.m_items = new List<Reward>();

			// Adds one ItemReward of value 1 for every ItemDef, so this list grows with the item
			// table.
			foreach (var item in Def<Models.Defs.ItemDef>.GetAll())
			{
				ItemReward itemReward = new ItemReward();
				itemReward.item = item;
				itemReward.value = 1;

				model.m_items.Add(itemReward);
			}

			return model;
		}
		#endregion	// methods
	}
}
