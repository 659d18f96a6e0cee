/*
 * Bundles one or more PresidentAction objects into a single serializable request, together with a
 * send timestamp and a snapshot of the acting user's state. The constructor runs the action's
 * pre-send hook, stamps the time, builds an ActionRequestModel from the action's executing
 * context, and then stores the action through Pack. A caller can test later actions with
 * IsPackable or IsForcePackable and then pass them to Pack, which either merges each one into the
 * last stored action or appends it. ownerUserType and IsPackable read the first stored entry, so
 * they need at least one packed action.
 */
using System;
using System.Collections.Generic;

namespace President.Models
{
	[Describe("アクションを")]
	public class ActionListModel
	{
		[SerializableField("status")]
		private ActionRequestModel status = null;

		[SerializableField("actions")]
		private List<PresidentAction> data = new List<PresidentAction>();

		[SerializableField("time", "リクエストの送信日時")]
		public DateTime time;

		/// <summary>
		/// Leaves status null and the action list empty, so the first-entry accessors below only
		/// work on instances built with an action or filled by deserialization.
		/// </summary>
		protected ActionListModel() { }

		public ActionListModel(PresidentAction action)
		{
			// リクエストする直前に実行する処理を呼び出す
			action.executingContext.OnPost();

			// リクエストの送信日時
			var timeProvider = TimeProvider.authorizedProvider;
			// Falls back to DateTimeUtil.Default when the authorized time provider reports itself
			// invalid.
			time = timeProvider.isValid ? timeProvider.GetTime() : DateTimeUtil.Default;
			
			// ユーザ識別情報
			status = new ActionRequestModel(action);

			// アクションを登録
			Pack(action, false);
		}


		public List<PresidentAction> actions
		{
			get
			{
				return data;
			}
		}

		public PresidentAction.OwnerUserType ownerUserType
		{
			get
			{
				// Reads only the first entry; throws if nothing has been packed yet.
				return data[0].ownerUserType;
			}
		}


		/// <summary>
		/// アクションをまとめる。
		/// </summary>
		/// <param name="action"></param>
		public ActionBase Pack(PresidentAction action, bool forceCombine)
		{
			var k = data.Count;
			var combined = false;
			ActionBase combinedAction = null;
			// Only the last stored action is a merge candidate, and forceCombine merges without
			// asking IsCombinable. Example: list [A] and a combinable B gives [A.Combine(B)] and
			// returns it; a non-combinable B gives [A, B] and returns null.
			if (k > 0)
			{
				// 予約する役割を、Combineできる場合はcombineして一つにまとめる
				if (forceCombine || data[k - 1].IsCombinable(action))
				{
					data[k - 1] = data[k - 1].Combine(action);
					combined = true;
					combinedAction = data[k - 1];
				}
		}

			// combineできない場合は、追加
			if (!combined) {
				data.Add(action);
		}

			// Null tells the caller the action was appended rather than merged.
			return combinedAction;
		}

		/// <summary>
		/// アクションをListにまとめられるかどうか判定する
		/// </summary>
		/// <param name="action"></param>
		/// <returns></returns>
		public bool IsPackable(PresidentAction action, bool forcePack)
		{
			if (forcePack) {
				return true;
		}

			// Without forcePack, packing needs the same user as the first stored action's
			// executing context.
			return UserModelExteisions.IsSameUser(action.executingContext, data[0].executingContext);
		}


		public bool IsForcePackable(PresidentAction action)
		{
			// True when the owner types match, or when the session's current user id equals its
			// self id.
			return action.ownerUserType == this.ownerUserType || Session.current.user.id == Session.current.self.id;
		}

		public IEnumerable<PresidentAction> GetActions()
		{
			return data;
		}

	}
	
	
	[Describe("クライアントからサーバにユーザのメタ情報を通知するためのデータ構造です。ActionSenderで使用しています。")]
	public class ActionRequestModel
	{
		[SerializableField("userId", "ユーザid, 肩代わりする場合は肩代わりされるユーザのID")]
		protected XorInt m_userId;

		[SerializableField("people", "現在の人口")]
		protected XorInt m_people;

		[SerializableField("totalPeople", "所属するチームの人口")]
		protected XorInt m_totalPeople;

		[SerializableField("teamId", "所属するチームのID")]
		protected XorInt m_teamId;

		[SerializableField("coin")]
		protected XorInt m_coin;

		[SerializableField("ownerUserId")]
		protected XorInt m_ownerUserId;

		[SerializableField("userAttackId")]
		protected XorInt m_userAttackId;

		[SerializableField("areaId")]
		protected XorInt m_areaId;

		public ActionRequestModel(PresidentAction action)
		{
			// プロパティにより、現在の状況を反映させる
			var user = action.executingContext;
			// Copies the executing user's state at construction time; later changes to the user
			// are not reflected.
			m_userId = user.id;
			m_people = user.area.people;
			var team = user.GetTeam();
			m_totalPeople = TeamModel.GetCurrentPeople(user);
			// A user with no team reports team id 0.
			m_teamId = team == null ? 0 : team.id;
			m_coin = user.coin;
			// SELF-owned actions report the session's own user id; every other owner type reports
			// the session's current user id.
			m_ownerUserId = (action.ownerUserType == PresidentAction.OwnerUserType.SELF) ?Session.current.self.id : Session.current.user.id;
			m_userAttackId =Session.current.userAttackId;
			m_areaId = Session.current.self.area.def.id;
		}

		public int people { get { return m_people; } set { m_people = value; } }

		public int totalPeople { get { return m_totalPeople; } set { m_totalPeople = value; } }

		public int teamId { get { return m_teamId; } set { m_teamId = value; } }

		public int coin { get { return m_coin; } set { m_coin = value; } }

		public int areaId { get { return m_areaId; } set { m_areaId = value; } }
	}
}
