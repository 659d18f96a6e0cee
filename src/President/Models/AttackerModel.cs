/*
 * Holds the state of one attacker on the map: owner, definition and level, hit points, a float
 * grid position, its target and walking path, and the times it appeared, last attacked and last
 * set a path. Targeting is delegated to an AttackTargetModel that can point at a building or at
 * another attacker, and changing the target drops the current path. Path handling runs as a cycle:
 * SearchPathToTarget builds a list, SetPath stores it with a time, and GetNextChangePathTime and
 * GetNextAttackableAt pace the next search and the next attack. Changes are reported through
 * OnEvent as Event objects carrying a type, the source attacker and an optional payload.
 * Level-dependent numbers such as hp, attack interval and life span come from a lazily cached
 * AttackerLevelDef.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models.abilities;
using President.Models.Defs;

namespace President.Models {
	/// <summary>
	/// アタッカーを表すモデルです。
	/// </summary>
	public class AttackerModel : ModelBase {
		/// <summary>
		/// アタッカーの所有者のユーザIDです。
		/// </summary>
		[SerializableField("userId", "このアタッカーを所持しているユーザ")]
		protected Users.Ref m_owner;

		/// <summary>
		/// アタッカーの定義です。
		/// </summary>
		[SerializableField("attackerId", "Def")]
		protected Def<AttackerDef>.Ref m_def;

		/// <summary>
		/// アタッカーのレベルです。
		/// </summary>
		[SerializableField("level", "level")]
		protected XorInt m_level;

		/// <summary>
		/// アタッカーの体力です。
		/// </summary>
		[SerializableField("hp","アタッカーの体力")]
		private int m_hp;

		/// <summary>
		/// 攻撃する対象を決めています。
		/// </summary>
		[SerializableField("target", "攻撃する対象")]
		protected AttackTargetModel m_target;

		/// <summary>
		/// 攻撃ターン開始から、どのくらい遅延してから、反映するかのカウンタです。
		/// </summary>
		public float delay{ get; set; }

		/// <summary>
		/// アタッカーがアタック開始した時刻です。
		/// </summary>
		[SerializableField("lastAttackAt", "最後に攻撃した時刻")]
		[TemporaryOptional]
		protected DateTime m_lastAttackAt = DateTime.MinValue;

		/// <summary>
		/// アタッカーが生成された時刻です。
		/// </summary>
		[SerializableField("appearAt", "アタッカーが場に出た時刻")]
		protected DateTime m_appearAt;

		/// <summary>
		/// アタッカーの現在位置の水平位置です。
		/// </summary>
		[SerializableField("x", "現在位置")][TemporaryOptional]
		protected XorFloat m_x;

		/// <summary>
		/// アタッカーの現在位置の鉛直位置です。
		/// </summary>
		[SerializableField("y", "現在位置")]
		[TemporaryOptional]
		protected XorFloat m_y;

		/// <summary>
		/// 最後にパスをセットした時刻です。
		/// </summary>
		[SerializableField("lastPathAt", "最後にパスをセットした時刻")]
		[Optional]
		protected DateTime m_lastPathAt;

		/// <summary>
		/// アタッカーの現在のパスです。
		/// </summary>
		[SerializableField("path", "現在のパス")]
		[Optional]
		protected List<Vector2> m_path;

		/// <summary>
		/// どの建物から生成されたアタッカーか
		/// </summary>
		[SerializableField("createBy", "どの建物から出現したアタッカーか")]
		[Optional]
		protected CollectionManager<BuildingModel>.Ref m_createBy;

		// NOTE: どうしても、RefのValueだとレベルが上がった時更新が微妙（もしくはObsoleteでなく定義を置き換えなければならない）ので。。。
		Def<AttackerLevelDef>.Ref m_levelDef;

		//============================================
		// 生成、初期化関連

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public AttackerModel() {
		}
		
		/// <summary>
		/// モデルを作成します。
		/// </summary>
		/// <param name="hash">ハッシュ文字列</param>
		/// <param name="def">アタッカー定義</param>
		/// <param name="level">アタッカーレベル</param>
		/// <param name="owner">所有ユーザ</param>
		/// <param name="x">開始位置X</param>
		/// <param name="y">開始位置Y</param>
		/// <param name="target">攻撃対象</param>
		public AttackerModel(string hash, AttackerDef def, int level, UserModel owner, float x, float y, CollectionManager<BuildingModel>.Ref target) : base(hash) {
			m_def = def.Reference;
			m_level = level;
			m_owner = new Users.Ref(owner.id);
			// m_def and m_level must already be set here, because levelDef resolves the level
			// definition from them on first read to supply the starting hp.
			m_hp = levelDef.hp;
			m_x = x;
			m_y = y;
			m_target = new AttackTargetModel(target);
			// The appearance time comes from TimeProvider, and in multiplayer deadTime counts the
			// life span from it.
			m_appearAt = TimeProvider.time;
		}

		/// <summary>
		/// アタッカーを作成します。
		/// </summary>
		/// <param name="hash">ハッシュ</param>
		/// <param name="def">アタッカー定義</param>
		/// <param name="level">レベル</param>
		/// <param name="owner">所有ユーザ</param>
		/// <param name="x">水平位置</param>
		/// <param name="y">鉛直位置</param>
		/// <param name="target">ターゲット</param>
		/// <param name="createBy">どの建物から出現したか</param>
		public AttackerModel(string hash, AttackerDef def, int level, UserModel owner, float x, float y, CollectionManager<AttackerModel>.Ref target,
			CollectionManager<BuildingModel>.Ref createBy) : base(hash) {
			// Same setup as the building-target constructor, except the initial target is another
			// attacker and the spawning building is recorded.
			m_def = def.Reference;
			m_level = level;
			m_owner = new Users.Ref(owner.id);
			m_hp = levelDef.hp;
			m_x = x;
			m_y = y;
			m_target = new AttackTargetModel(target);
			m_appearAt = TimeProvider.time;
			// A non-null createBy here is what makes IsDefender true for this attacker.
			m_createBy = createBy;
		}

		//--------------------------------------
		// イベント

		public enum EventType {
			/// <summary>
			/// Kinds of notification sent through OnEvent; within this class only DELETE and
			/// REACH_TARGET are emitted, the others come from outside callers of Emit.
			/// </summary>
			CHANGE_TARGET,
			CHANGE_TARGET_DEFENDER,
			CHANGE_PATH,
			REACH_TARGET,
			ATTACK,
			ATTACK_CRITICAL,
			ATTACK_DEFENDER,
			DAMAGE,
			DELETE,
		}

		//--------------------------------------

		public class Event {
			/// <summary>
			/// args is an untyped payload, null by default, whose meaning depends on the event
			/// type.
			/// </summary>
			public Event(EventType type, AttackerModel source, object args = null){
				this.type = type;
				this.source = source;
				this.args = args;
			}
			public EventType type {get; private set;}
			public AttackerModel source {get; private set;}
			public object args {get; private set;}
		}

		//--------------------------------------

		public event Action<Event> OnEvent;
		
		public void Emit(Event evt) {
			OnEvent.SafeInvoke(evt);
		}

		/// <summary>
		/// Shortcut for events without a payload; the source is always this attacker.
		/// </summary>
		public void Emit(EventType type) {
			Emit(new Event (type, this));
		}

		#region プロパティ

		/// <summary>
		/// アタッカーの所有者のユーザIDを取得します。
		/// </summary>
		public Users.Ref owner {
			get { return m_owner; }
		}

		/// <summary>
		/// アタッカーの定義を取得します。
		/// </summary>
		public AttackerDef def {
			get {
				return m_def.Value;
			}
		}

		/// <summary>
		/// アタッカーのレベルを取得します。
		/// </summary>
		public int level {
			get {
				return m_level;
			}
		}

		/// <summary>
		/// アタッカーの体力を取得または設定します。
		/// </summary>
		public int hp {
			get {
				return m_hp;
			}
			set {
				m_hp = value;
			}
		}

		/// <summary>
		/// アタッカーの生成時刻を取得します。
		/// </summary>
		public DateTime appearAt {
			get {
				return m_appearAt;
			}
		}

		/// <summary>
		/// アタッカーの最終攻撃時刻を取得または設定します。
		/// </summary>
		public DateTime lastAttackAt {
			get {
				return m_lastAttackAt;
			}
			set {
				m_lastAttackAt = value;
			}
		}

		/// <summary>
		/// アタッカーが最後にパスをセットした時刻を取得または設定します。
		/// </summary>
		public DateTime lastPathAt {
			get {
				return m_lastPathAt;
			}
			set {
				m_lastPathAt = value;
			}
		}

		/// <summary>
		/// アタッカーの現在パスを取得します。
		/// </summary>
		public List<Vector2> path {
			get {
				return m_path;
			}
		}
			
		/// <summary>
		/// どの建物から生成されたアタッカーか
		/// </summary>
		public CollectionManager<BuildingModel>.Ref createBy {
			get {
				return m_createBy;
			}
		}

		/// <summary>
		/// アタッカー性能詳細を取得または設定します。
		/// </summary>
		public AttackerLevelDef levelDef {
			get {
				if (m_levelDef == null) {
					// Resolved on first read from the current def and level and then cached; the
					// setter below writes def, level and cache together so the three stay
					// consistent.
					m_levelDef = AttackerLevelDef.Get (m_def.Value, m_level).Reference;
				}
				return m_levelDef.Value;
			}
			set{
				m_def = value.attacker.Reference;
				m_level = value.level;
				m_levelDef = value.Reference;
			}
		}

		/// <summary>
		/// アタッカーの現在の浮動小数点のグリッド座標を取得または設定します。
		/// </summary>
		/// 
		/// NOTE: ここで整数にして突合させると、アタッカーは動かなくなる。浮動小数点を区切っているのは
		/// 建物の中心を見るためで、Attackers.GetTargetBuildingなどで別に整数にして調べている。
		/// 
		/// アタッカーは浮動小数点で動いているので、足元の一致を調査したいためここでは実数のままとする。
		public Vector2 gridPos {
			get {
				// Returns the raw float position; fixedGridPos is the truncated form used for
				// building lookups.
				return new Vector2((float)m_x, (float)m_y);
			}
			set {
				m_x = value.x;
				m_y = value.y;
			}
		}

		/// <summary>
		/// アタッカーの現在の整数化されたグリッド座標を取得または設定します。
		/// </summary>
		public Vector2 fixedGridPos {
			get {
				// Casting to int truncates toward zero, so a position of (3.9, 2.1) gives (3, 2).
				return new Vector2((int)(float)m_x, (int)(float)m_y);
			}
		}

		/// <summary>
		/// アタッカーが次にアタックできる時刻を取得します。硬直状態から抜ける時間です。
		/// </summary>
		public DateTime nextAttackableAt {
			get {
				// lastAttackAt starts at DateTime.MinValue, so an attacker that has never attacked
				// gets a time far in the past here, and GetNextAttackableAt then clamps it to now.
				return lastAttackAt + levelDef.attackInterval;
			}
		}
		 
		/// <summary>
		/// アタッカーが時間切れにより消滅する時刻を取得します。
		/// </summary>
		public DateTime deadTime {
			get {
				// Only multiplayer sessions give attackers a life span counted from appearAt;
				// otherwise they never expire by time.
				return Session.current.isMulti ? appearAt + levelDef.lifeSpan : DateTimeUtil.Never;
			}
		}

		#endregion

		#region ターゲット
	
		/// <summary>
		/// 次の攻撃対象を取得します。
		/// </summary>
		/// <param name="buildings">攻撃対象の建物候補</param>
		/// <returns>攻撃対象の建物</returns>
		public BuildingModel GetNextTargetBuilding(Buildings buildings) {
			// In multiplayer the lookup is done for the first team opposing the owner; in single
			// play the owner itself is passed, in both cases with the truncated position.
			if (Session.current.isMulti) {
				var opsoiteTeams = Session.current.GetOppositeTeams((owner).GetValue(Session.current));
				var opponentTeam = opsoiteTeams.FirstOrDefault();
				return Attackers.GetTargetBuilding (opponentTeam, def, fixedGridPos, buildings);
			}
			return Attackers.GetTargetBuilding (owner, def, fixedGridPos, buildings);
		}

		/// <summary>
		/// 現在の攻撃対象を取得します。
		/// </summary>
		/// <param name="buildings">攻撃対象の建物候補</param>
		/// <returns>現在の攻撃対象</returns>
		public BuildingModel GetBuildingAtCurrent (Buildings buildings) {
			// Uses the truncated position, so it finds the building covering the attacker's
			// integer cell.
			return Attackers.GetTargetBuildingAtPos (fixedGridPos, buildings);
		}

		/// <summary>
		/// 現在のターゲットとなっている建物を取得します。
		/// </summary>
		/// <param name="buildings">攻撃対象の建物候補</param>
		/// <returns></returns>
		public BuildingModel GetTargetBuilding(Buildings buildings) {
			return m_target.GetTargetBuilding (buildings);
		}

		/// <summary>
		/// 現在のターゲットとなっているアタッカーを取得します。
		/// </summary>
		/// <param name="attackers">攻撃対象アタッカー候補</param>
		/// <returns></returns>
		public AttackerModel GetTargetAttacker (Attackers attackers) {
			return m_target.GetTargetAttacker (attackers);
		}

		/// <summary>
		/// 現在のターゲットとなっているオブジェクトの整数化グリッド位置を取得します。
		/// </summary>
		/// <param name="session">セッション</param>
		/// <returns></returns>
		public Vector2 GetTargetGridPos(Session session) {
			return m_target.GetTargetGridPos (session);
		}

		/// <summary>
		/// 指定建物を攻撃対象に変更を行います。
		/// </summary>
		/// <param name="building">攻撃対象</param>
		public void SetTargetBuilding(BuildingModel building) {
			// The path is dropped because it led to the previous target, so a new search is
			// needed.
			m_target.SetTargetBuilding(building);
			m_path = null;
		}

		/// <summary>
		/// 指定アタッカーを攻撃対象にします。
		/// </summary>
		/// <param name="attacker">攻撃対象</param>
		public void SetTargetAttacker(AttackerModel attacker) {
			// As with SetTargetBuilding, the path is cleared together with the target change.
			m_target.SetTargetAttacker (attacker);
			m_path = null;
		}

		/// <summary>
		/// 現在のターゲットの状態を確認します。
		/// </summary>
		/// <param name="session">セッション</param>
		/// <returns>有効か</returns>
		public bool HasValidTarget(Session session) {
			// A missing target model counts as no valid target; ResetTarget and GetTargetHash
			// treat null the same way, doing nothing or returning an empty string.
			if (m_target == null) {
				return false;
			}
			return m_target.HasValidTarget(session);
		}

		/// <summary>
		/// ターゲットの情報をリセットします。
		/// </summary>
		public void ResetTarget() {
			if (m_target == null) {
				return;
			}
			m_target.Reset();
		}

		/// <summary>
		/// ターゲットのハッシュを取得します。
		/// </summary>
		/// <returns>ハッシュ</returns>
		public string GetTargetHash() {
			if (m_target == null) {
				return string.Empty;
			}
			return m_target.GetTargetHash();
		}

		/// <summary>
		/// このアタッカーを削除します。
		/// </summary>
		public void Delete() {
			Emit(EventType.DELETE);
		}


		/// <summary>
		/// アタッカーがディフェンダーかを取得します。
		/// </summary>
		public bool IsDefender {
			get {
				// Any attacker with a spawning building recorded counts as a defender; attackers
				// made by the building-target constructor have null here.
				return createBy != null;
			}
		}

		/// <summary>
		/// 攻撃できる状態にあるかどうかを取得します。
		/// </summary>
		/// <param name="session">セッション</param>
		/// <returns>攻撃準備できているか</returns>
		public bool IsReadyForAttack(Session session) {
			// Readiness is decided by the target model from the float position, not the truncated
			// one.
			return m_target.IsReadyForAttack (session, gridPos);
		}

		/// <summary>
		/// ターゲットとなる建物についたので、攻撃を行います。
		/// </summary>
		public void ReachedToTargetBuilding() {
			Emit (EventType.REACH_TARGET);
		}

		#endregion

		#region 経路検索関係

		/// <summary>
		/// アタッカーの攻撃対象候補となる建物(群)を取得します。レベルで攻撃可能タイプを区別しています。
		/// </summary>
		/// <param name="session">セッション</param>
		/// <returns>ターゲット</returns>
		public IEnumerable<BuildingModel> GetTargetBuildings(Session session) {
			foreach(BuildingModel building in session.buildings){
				// Yields lazily, so the filter runs against session.buildings as they are when
				// enumerated; a building is kept when its attackable type appears in the def's
				// list.
				if(def.attackableBuildingTypes.Any((x => x == building.GetAttackableType())))
					yield return building;
			}
		}


		/// <summary>
		/// ある矩形まで指定した建物を取得します。
		/// </summary>
		/// <param name="buildings">危機候補となる建物コレクション</param>
		/// <param name="rect">攻撃範囲</param>
		/// <returns>取得したコレクション</returns>
		public IEnumerable<BuildingModel> GetBuildingsInRect (Buildings buildings, Vector2 rect) {
			Vector2 g = gridPos;
			// Centers the rectangle on the attacker by shifting its corner back by half the size,
			// floored. For rect (3, 3) at (5.4, 7.2) the corner moves by 1 on each axis to (4.4,
			// 6.2).
			g.x -= Mathf.Floor (rect.x / 2.0f);
			g.y -= Mathf.Floor (rect.y / 2.0f);
			var range = new RectArea (g, rect);

			// NOTE: 外周の面を取得しているので、重複するのでDistinctを通している。
			return buildings.Map (range).Distinct ();
		}

		/// <summary>
		/// アタッカーの対象エリアを取得します。
		/// </summary>
		/// <returns>対象エリア</returns>
		public RectArea GetArea() {
			// A one-by-one area with its corner at the float position, not the truncated one.
			return new RectArea (gridPos, Vector2.one);
		}

		/// <summary>
		/// アタッカーのパスをセットします。
		/// </summary>
		/// <param name="path">パス</param>
		/// <param name="at">時刻</param>
		public void SetPath(List<Vector2> path, DateTime at) {
			// Stores the list reference as given and records when it was set, which
			// GetNextChangePathTime uses to space the next search.
			m_path = path;
			m_lastPathAt = at;
		}

		/// <summary>
		/// アタッカーのパスが有効かどうかを確認する。
		/// </summary>
		/// <returns>妥当か</returns>
		public bool HasValidPath() {
			BuildingModel building = GetTargetBuilding (Session.current.buildings);
			// A path counts as valid only when it is non-empty and its last point, rounded and
			// expanded to itself plus four neighbours, touches the target building's area.
			if (m_path.IsNullOrEmpty () || !m_path.Last ().Rounded ().ExpandFourDirectionsIncludeSelf ().Any (x => building.GetArea ().Contains(x))) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// アタッカーの対象建物までのパスを取得します。
		/// </summary>
		/// <param name="session">セッション</param>
		/// <param name="pointCost">ポイントコスト</param>
		/// <returns>パス</returns>
		public List<Vector2> SearchPathToTarget(Session session, Dictionary<Vector2, int> pointCost) {
			var building = GetTargetBuilding (session.buildings);
			var attacker = GetTargetAttacker (session.attackers);
			IEnumerable<Vector2> positions;
			// A building target aims at the cells around its area; otherwise the goal cells are
			// the target attacker's own area.
			if (building != null) {
				var area = building.GetArea ();
				IEnumerable<Vector2> outSidePositions = area.GetNeighboringPositions ();
				positions = outSidePositions;
			} else {
				positions = attacker.GetArea ();
			}

			var pos = gridPos;
			var g = pos;
			// The search starts from the rounded cell, while g keeps the exact float position.
			pos = pos.Rounded ();

			// NOTE:経路が見つからない場合
			// パス取得時に経路が見つからない場合、ターゲットに一番近い場所までの経路が取得されて、かつ、ターゲットまでの経路も含まれてしまう問題。
			// ターゲットまでの経路を含めるのは要望により取得（見つけたターゲットを攻撃位置へ移動してから攻撃するため）。
			var path = BuildingsExtensions.SearchAttackerPath (session.buildings, pos, positions, pointCost);

			// g is appended at the end and the list then reversed, so the returned path starts at
			// the point where the attacker actually stands.
			path.Add (g);
			path.Reverse ();

			return path;
		}
		
		/// <summary>
		/// 次のパスを更新する時刻を取得します。
		/// </summary>
		/// <returns>パスを更新する時間</returns>
		public DateTime GetNextChangePathTime () {
			// Searches are spaced at least 0.15 s after the last SetPath and never earlier than
			// now. Example: last path at 10.00 s with now at 10.05 s gives 10.15 s; with now at
			// 10.30 s it gives 10.30 s.
			return DateTimeUtil.Max(lastPathAt + TimeSpan.FromSeconds (0.15f), TimeProvider.time);
		}

		/// <summary>
		/// 次の攻撃可能時間を取得します。
		/// </summary>
		/// <returns>次の攻撃可能時間</returns>
		public DateTime GetNextAttackableAt () {
			// Clamps nextAttackableAt to the present, so a time already passed is reported as now.
			return DateTimeUtil.Max(nextAttackableAt, TimeProvider.time);
		}
		#endregion
	}
}
