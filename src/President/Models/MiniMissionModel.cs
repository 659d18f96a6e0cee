using System;
using System.Linq;
using President.Models.Apis.MultiPlay;

namespace President.Models {
	/// <summary>
	/// ミニミッションのモデル
	/// </summary>
	[Obsolete]
	public class MiniMissionModel : ModelBase {
		[SerializableField("miniMission")]
		President.Models.Apis.MultiPlay.MiniMissionModel m_data;

		/// <summary>
		/// ミニミッション本体
		/// </summary>
		public President.Models.Apis.MultiPlay.MiniMissionModel data {
			get {
				return m_data;
			}
		}

		[Optional, SerializableField("completeUserId")]
		Users.Ref m_user;
		/// <summary>
		/// ミニミッションを開始したユーザー
		/// </summary>
		public Users.Ref user {
			get {
				return m_user;
			}
			set {
				m_user = value;
			}
		}

		[Optional, SerializableField("completedAt")]
		DateTime m_completedAt;
		/// <summary>
		/// クリアした日時
		/// </summary>
		public DateTime completedAt {
			get {
				return m_completedAt;
			}
		}

		/// <summary>
		/// 達成フラグ
		/// </summary>
		/// <value>The m completed.</value>
		private bool m_completed {
			get {
				// Completion exists only as the timestamp. Setting it to false writes
				// DateTime.MinValue, and setting it to true stamps the current time.
				return m_completedAt.IsValid();
			}
			set {
				m_completedAt = value ? TimeProvider.time : DateTime.MinValue;
			}
		}

		/// <summary>
		/// 達成フラグ
		/// </summary>
		public bool completed {
			get {
				return m_completed;
			}
		}

		/// <summary>
		/// 親となるミッションクラスの参照
		/// </summary>
		public MiniMissions parent {
			get;
			set;
		}

		/// <summary>
		/// 完了する
		/// </summary>
		/// <param name="completeUser">Complete user.</param>
		public void Finish(Users.Ref completeUser) {
			// Stamps the completion time as now and records who completed the mission. Calling it
			// again moves the time forward.
			m_completed = true;
			this.user = completeUser;
		}

		/// <summary>
		/// 収穫可能な状態かどうか
		/// </summary>
		public bool isReadyForFinish {
			get { 
				// False while no parent is set, because the condition checks read parent.user. An
				// empty condition list counts as ready.
				return parent != null && IsReadyForFinish(parent.user); 
			}
		}

		public bool IsValidCondition (TargetUserCondtion cond) {
			// Uses NullProgress, so conditions that depend on progress always see 0 here.
			return cond.IsValid(this.parent.user, MissionConditionProgressModel.NullProgress);
		}

		/// <summary>
		/// 収穫可能な状態かどうか
		/// </summary>
		public bool IsReadyForFinish(UserModel user) {
			// 達成状況からクリア判定
			return data.completeConditions.All(x=> IsValidCondition(x));
		}
	}
} // President.Models
