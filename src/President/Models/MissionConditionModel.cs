using System;
using System.Linq;
using President.Models.Defs;
using System.Collections.Generic;
using Core;

namespace President.Models {
	/// <summary>
	/// ミッションの達成条件の進捗状況モデル
	/// </summary>
	public class MissionConditionProgressModel {
		static Logger logger = new Logger("ingame.mission");

		/// <summary>
		/// Condition の id の参照
		/// </summary>
		[SerializableField("id")]
		public long id;

		/// <summary>
		/// Shared null object. Its value is always 0 and Counting does nothing, so conditions given
		/// this object never progress.
		/// </summary>
		public static MissionConditionProgressModel NullProgress = new NullProgressModel ();

		/// <summary>
		/// 進行度、完成数
		/// </summary>
		[SerializableField("value")]
		protected XorInt m_value = (XorInt)0;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MissionConditionProgressModel() {
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="src">条件</param>
		public MissionConditionProgressModel(Condition src) {
			id = src.id;
		}

		/// <summary>
		/// 進捗状況の値
		/// </summary>
		public virtual int value {
			get {
				return m_value;
			}
			protected set {
				m_value = (XorInt)value;
			}
		}

		/// <summary>
		/// ミッションが有効な開始時の値かどうか
		/// </summary>
		public bool hasValidStartValue {
			// -1 marks a missing start value. Counting turns it into 0 before adding.
			get { return value != -1; } 
		}

		/// <summary>
		/// Collect 時点での値をあたえて、即達成しないようにする。
		/// </summary>
		public void SetStartValue(UserModel user, TargetUserCondtion src) {
			// Cumulative conditions count up from 0. Others store the user's current value so that
			// they are not met the moment the mission is accepted.
			if (src.incrementable) { // true 累積系は 0 にしておいて trueのとき達成する
				this.value = 0;
			} else {
				this.value = src.GetCurrentValue(user); // 現在の値で初期化しておいて itemCollected 等で判定
			}
		}

		/// <summary>
		/// リセットする
		/// </summary>
		public void Reset() {
			this.value = 0;
		}

		/// <summary>
		/// カウンティングする
		/// </summary>
		/// <param name="addNum">加算する数</param>
		public virtual void Counting(int addNum) {
			// For example, a value of -1 plus 3 gives 3, not 2.
			if (value == -1) {
				value = 0; // 初回の Collected には加算しない
			}
			value += addNum;
		}

		/// <summary>
		/// Null Object
		/// </summary>
		private class NullProgressModel : MissionConditionProgressModel {
			/// <summary>
			/// Only the getter is overridden, so writes through the inherited setter are never
			/// seen.
			/// </summary>
			public override int value {
				get {
					return 0;
				}
			}

			public override void Counting(int addNum) {
			}
		}
	}

	/// <summary>
	/// ミッションのモデルクラス
	/// </summary>
	public class MissionModel : ModelBase {
		static Logger logger = new Logger("ingame.mission");

		/// <summary>
		/// ミッションのマスタの参照
		/// </summary>
		[SerializableField("missionId")]
		Def<MissionDef>.Ref m_def;

		/// <summary>
		/// ミッションの定義
		/// </summary>
		public virtual MissionDef def {
			get {
				return m_def.Value;
			}
		}

		/// <summary>
		/// ミッションのID
		/// </summary>
		public int defId {
			get {
				return m_def.id;
			}
		}

		/// <summary>
		/// ミッションが終了したかどうか
		/// </summary>
		public bool finished { get; set; }

		[SerializableField("startedAt")]
		[Optional]
		DateTime m_startedAt;

		/// <summary>
		/// 開始した日時
		/// </summary>
		public DateTime startedAt {
			get {
				return m_startedAt;
			}
		}

		/// <summary>
		/// 開始フラグ
		/// </summary>
		/// <value>The m completed.</value>
		private bool m_started {
			get {
				// Started exists only as startedAt. MinValue means the mission has not started.
				return m_startedAt.IsValid();
			}
			set {
				m_startedAt = value ? TimeProvider.time : DateTime.MinValue;
			}
		}

		/// <summary>
		/// 開始フラグ
		/// </summary>
		public bool started {
			get {
				return m_started;
			}
		}

		[SerializableField("completedAt")]
		[Optional]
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

		[Optional, SerializableField("expire")]
		DateTime m_expireAt = DateTime.MinValue;

		/// <summary>
		/// 有効期限の日時
		/// </summary>
		public DateTime expireAt {
			get {
				return m_expireAt;
			}
		}

		private bool m_collected {
			get {
				return m_collectedAt.IsValid();
			}
			set {
				m_collectedAt = value ? TimeProvider.time : DateTime.MinValue;
			}
		}

		/// <summary>
		/// 進捗状況
		/// </summary>
		[SerializableField("progresses")]
		List<MissionConditionProgressModel> m_progresses = new List<MissionConditionProgressModel>();

		/// <summary>
		/// 進捗状況
		/// </summary>
		public List<MissionConditionProgressModel> progresses {
			get {
				return m_progresses;
			}
		}

		/// <summary>
		/// リセットする
		/// </summary>
		void ResetProgress() {
			// Discards the old entries and creates one zeroed entry per complete condition.
			m_progresses = def.completeConditions.Select(x=> new MissionConditionProgressModel(x)).ToList(); 
			foreach (MissionConditionProgressModel progress in m_progresses) {
				progress.Reset();
			}
		}

		private void ResetDelivery() {
			m_deliveries = new List<IdModel>();
		}

		/// <summary>
		/// 納品アイテムを追加
		/// </summary>
		/// <param name="id"></param>
		private void DeliveryItem(int id) {
			var deliveryItem = new IdModel(id);
			deliveries.Add(deliveryItem);
		}

		[Optional]
		[SerializableField("applyItems")]
		List<IdModel> m_deliveries = new List<IdModel>();
		public List<IdModel> deliveries {
			get {
				return m_deliveries;
			}
		}

		/// <summary>
		/// 親となるミッションクラスの参照
		/// </summary>
		public Missions parent {
			get;
			set;
		}
		/// <summary>
		/// 進捗状況を復元する
		/// APIからの応答で進捗状況を更新する。
		/// </summary>
		public void UpdateProgress (List<MissionConditionProgressModel> condition) {
				// Keeps the caller's list itself, not a copy.
				m_progresses = condition;
		}

		/// <summary>
		/// 受注済みかどうか。
		/// </summary>
		public bool isAccepted {
			get {
				return this.m_started;
			}
		}

		/// <summary>
		/// 進行中かどうか
		/// </summary>
		public bool isInProgress {
			get {
				return m_started;
			}
		}

		DateTime m_collectedAt;

		/// <summary>
		/// 状態のenum
		/// </summary>
		public enum Status {
			/// <summary>
			/// 進行中
			/// </summary>
			IN_PROGRESS		= 0,
			/// <summary>
			/// 完了
			/// </summary>
			FINISHED		= 1,
			/// <summary>
			/// 完了
			/// </summary>
			COMPLETED		= 2,
			/// <summary>
			/// 状態が無い
			/// </summary>
			NOT_STARTED		= 3,
		};

		/// <summary>
		/// 状態
		/// </summary>
		public Status state {
			get {
				// Order matters: COMPLETED needs both flags, so it is tested before the
				// completed-only case.
				if (m_completed && m_collected) {
					return Status.COMPLETED;
				}
				if (m_completed) {
					return Status.FINISHED;
				}
				return Status.IN_PROGRESS;
			}
		}

		/// <summary>
		/// 受注する
		/// 開始済みであることに注意する。
		/// </summary>
		public void Start(UserModel user) {
			// Stamps the start as now. Calling it again moves startedAt forward.
			this.m_started = true;
		}

		/// <summary>
		/// キャンセルする
		/// </summary>
		public void Cancel() {
			// Clears progress and the start time. Completion and deliveries stay as they are.
			this.ResetProgress();
			this.m_started = false;
		}

		/// <summary>
		/// 完了する
		/// </summary>
		public void Finish() {
			this.m_completed = true;
		}

		/// <summary>
		/// クリアフラグを立てる
		/// </summary>
		public void Collect() {
			this.m_collected = true;
		}

		/// <summary>
		/// 達成状況を取得する。値が無い場合は何も返さない。
		/// </summary>
		/// <returns>The progress.</returns>
		/// <param name="cond">Cond.</param>
		public MissionConditionProgressModel GetProgress(TargetUserCondtion cond) {
			// Condition id 0 gets the shared null object, which is never stored in m_progresses.
			if (cond.id == 0) { // 不正なリソースに対する対応
				return MissionConditionProgressModel.NullProgress;
			}

			MissionConditionProgressModel progress = m_progresses.FirstOrDefault( x=> x.id == cond.id );
			if (progress != null) {
				return progress;
			}

			// A lookup that misses appends a new entry, so reading progress can grow m_progresses.
			progress = new MissionConditionProgressModel(cond);
			m_progresses.Add(progress);
			return progress;
		}

		/// <summary>
		/// 受注可能かどうか
		/// </summary>
		public bool isReadyForAccept {
			get {
				return parent != null && IsReadyForAccept(parent.user);
			}
		}

		/// <summary>
		/// 達成可能かどうか
		/// </summary>
		public bool isReadyForFinish {
			get {
				return parent != null && IsReadyForFinish(parent.user);
			}
		}

		/// <summary>
		/// 条件を満たしたかどうか。ミッションのユーザと進捗情報が必要
		/// </summary>
		/// <returns><c>true</c>, if condition was valided, <c>false</c> otherwise.</returns>
		/// <param name="cond">Cond.</param>
		public bool IsValidCondition (TargetUserCondtion cond) {
			// Needs parent to be set, because parent.user is read without a check.
			return cond.IsValid (this.parent.user, GetProgress (cond));
		}

		/// <summary>
		/// ミッション完了可能で達成状況が条件を満たしているかどうか。
		/// </summary>
		public bool IsReadyForFinish(UserModel user) {
			if (user == null || user.missions == null) return false;

			// A locked user is never ready, even for a mission already cleared. A cleared mission
			// skips every later check.
			if (LockExtensions.IsLocked(user)) {
				return false;
			}
			if (user.missions.IsCleared(this)) {
				return true;
			}
			// A mission that has not started still passes when its start conditions hold.
			if (!started && !IsReadyForAccept(user)) {
				return false;
			}
			// 達成状況からクリア判定
			if (def.completeConditions.Any() && def.completeConditions.All(x=> IsValidCondition(x)) == false) {
				return false;
			}
			// 納品アイテムが足りているか
			if (def.items.Any() && def.items.Count > deliveries.Count) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// ミッションが受注できる状態か
		/// </summary>
		public bool IsReadyForAccept(UserModel user) {
			// 開始条件だけ、満たしているか。ここに対応して開始できないミッションを無効化する
			if (def.startConditions.Any() && def.startConditions.All(IsValidCondition) == false) {
				return false;
			}
			// The sold-out check applies only to cumulative missions.
			if (def.IsIncrementable && IsSoldOutBuilding(user) == true) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// 現在のターゲット建物がないか
		/// 防衛塔関連のミッションは(羊1,羊2...ドラゴン)で一連の流れになっている
		/// </summary>
		public bool IsSoldOutBuilding(UserModel user) {
			// 累積値のミッション中で、建物の数以上に数えられないように制限する => 在庫数追加
			foreach (TargetUserCondtion cond in def.completeConditions.Where( x=>IsCheckableBuildingCondition(x) )) {
				BuildingCondition successCondition = cond as BuildingCondition;
				if (successCondition != null) {
					int uncompletedBuildingNumber = user.buildings.uncompletedBuildingsCounter.Count(successCondition.building);
					// 建築物を購入できる状態であるのに、未完成のビルが存在しない状態であると複数個数えられる。
					if (successCondition.building.buyableCount > 0 && uncompletedBuildingNumber == 0) {
						return false;
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 建築物の個数がチェックの対象の建築物なのかを判定する
		/// </summary>
		/// <returns><c>true</c>, if checkable buildings condition was ised, <c>false</c> otherwise.</returns>
		/// <param name="c">C.</param>
		bool IsCheckableBuildingCondition (TargetUserCondtion c) {
			if (c is CompleteBuildingCondition) {
				/// 建築物の個数を持つ系のミッションは、完成させたときに個数が増える、建築するたびに個数が増える防衛塔は、
				/// 通常のmissionModelから独立させたチェックルールになる。
				/// bool AddBuildingProg(BuildingModel b) を参照
				return true;
			}
			return false;
		}

		/// <summary>
		/// モデルからデータを取得する。
		/// </summary>
		/// <param name="user">User.</param>
		public BuildingModel GetTargetBuilding(UserModel user) {
			BuildingModel model = null;

			//プレイヤーから見てクリアできる建物を選択していく
			IPlacementCondition c  = def.completeConditions.OfType<IPlacementCondition>().FirstOrDefault();
			// Falls back to the first head building when there is no target or the target is being
			// promoted. The result can still be null when the user has no buildings.
			if (c != null) {
				model = c.GetTarget (user);
			}

			// 建物が無いか強化中
			if (model == null || model.toBePromoted ) {
				// 登録済みの 0 番目を返す
				return user.buildings.GetHead().FirstOrDefault();
			}
			return model;
		}

		/// <summary>
		/// 建物が建ったときとかに呼ぶ
		/// </summary>
		public bool ProgressCondition<T>(object param, int addNum) where T : Condition {
			bool progressed = false;
			foreach (var cond in def.completeConditions) {
				// Every matching condition is counted, so one event can advance several
				// conditions.
				if (cond is T && cond.CanProgress(param)) {
					var progress = GetProgress(cond);
					progress.Counting(addNum);
					progressed = true;
				}
			}
			return progressed;
		}

		/// <summary>
		/// 終了条件にその条件が含まれているかどうか
		/// </summary>
		public bool HasCondition<T>() where T : TargetUserCondtion {
			return def.completeConditions.OfType<T>().Any();
		}

		/// <summary>
		/// 状態の文字列を取得する
		/// </summary>
		/// <returns>The status text.</returns>
		public string GetStatusText() {
			// state yields only IN_PROGRESS, FINISHED or COMPLETED. Any other value throws.
			switch (state) {
				case Status.IN_PROGRESS:
					return GameString.GetString(Message.Common_msg.MISSION_IN_PROGRESS);
				case Status.FINISHED:
					return GameString.GetString(Message.Common_msg.MISSION_FINISHED);
				case Status.COMPLETED:
					return GameString.GetString(Message.Common_msg.MISSION_FINISHED);
				default:
					throw new InvalidOperationException(string.Empty);
			}
		}

		/// <summary>
		/// 指定したアイテムが納品済みかどうか？（一度納品したアイテムを納品するとエラー）
		/// </summary>
		/// <param name="deliveryModel"></param>
		/// <returns></returns>
		public bool IsDeliveriedItem(DeliveryItemModel deliveryModel) {
			// Matches by item id, so a repeat delivery of the same item is detected.
			return deliveries.Any(x => x.id == deliveryModel.item.id);
		}

		/// <summary>
		/// 有効期限があるかどうか
		/// </summary>
		public bool HasDeadLine {
			get {
				return this.def.dayType == MissionDef.DayType.DAILY || this.def.dayType == MissionDef.DayType.WEEKLY; 
			}
		}

		/// <summary>
		/// 有効期限が切れているかどうか
		/// </summary>
		public bool Expired {
			get {
				// The default expiry is MinValue, so a mission without a deadline always reads as
				// expired. Check HasDeadLine first.
				return m_expireAt <= TimeProvider.time;
			}
		}

		/// <summary>
		/// 有効期限が切れるまでの残り時間
		/// </summary>
		public TimeSpan RemainingTime{ 
			get {
				// Never negative, because it is zero once the mission has expired.
				if (Expired) {
					return TimeSpan.Zero; 
				}
				return m_expireAt - TimeProvider.time;
			}
		}
	} // MissionModel
} // President.Models
