/*
 * Shows the login bonus as a scrollable strip of present boxes inside a TV-frame effect, then
 * hands today's reward on and closes. Setup has to run before Start, because Start reads the view
 * model to spawn one present box per bonus, plus clouds, buildings, trees, weeds and a round board
 * under objectRoot. These objects share the static LoginBonusObject.basePositionRate, which Update
 * keeps equal to the scroll position. Start begins a chain of coroutines: AppearTVFrame, then
 * AppearFirst, then today's box opens and its callback sets Idle. Only in Idle do scroll input and
 * the close button act. OnClose then runs RemoveLoginBonus, which plays the frame animation in
 * reverse and hides the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ログインボーナスパネル.
/// </summary>
[President.Views.IgnoreWhenNotReady]
[President.Views.UnselectGrid]
public class PanelLoginBonus : Panel {
	/// <summary>
	/// ステップ.
	/// </summary>
	private enum eStep {
		/// <summary>
		/// FrameAppear is the zero value, so m_step holds it from creation until AppearFirst sets
		/// Get; OnScrolling and OnClose only act in Idle.
		/// </summary>
		FrameAppear,
		Walk,
		Get,
		Idle,
		Close,
	}

	/// <summary>
	/// ステップ.
	/// </summary>
	private eStep m_step;

	/// <summary>
	/// ビューモデル.
	/// </summary>
	private President.ViewModels.LoginBonusViewModel m_viewModel;

	/// <summary>
	/// バインディングコンテキスト.
	/// </summary>
	private President.Binders.BindingContext m_bindingContext;
	
	/// <summary>
	/// プレゼントボックス.
	/// </summary>
	[SerializeField] protected GameObject presentBox;

	/// <summary>
	/// 画像.
	/// </summary>
	[SerializeField] protected GameObject imageRoot;

	/// <summary>
	/// 移動物.
	/// </summary>
	[SerializeField] protected GameObject objectRoot;

	/// <summary>
	/// 雲.
	/// </summary>
	[SerializeField] protected LoginBonusCloud cloud;

	/// <summary>
	/// ゴール.
	/// </summary>
	[SerializeField] protected LoginBonusObject weed;

	/// <summary>
	/// 板.
	/// </summary>
	[SerializeField] protected LoginBonusRoundBoard roundBoardObj;
	
	/// <summary>
	/// ラウンド数の板.
	/// </summary>
	private LoginBonusRoundBoard m_roundBoard;

	/// <summary>
	/// 地面.
	/// </summary>
	[SerializeField] protected GameObject archGround;

	/// <summary>
	/// 地面.
	/// </summary>
	[SerializeField] protected GameObject archGroundSprite;

	/// <summary>
	/// 空の板.
	/// </summary>
	[SerializeField] protected GameObject skyPlane;

	/// <summary>
	/// 空.
	/// </summary>
	[SerializeField] protected GameObject skySprite;

	/// <summary>
	/// 閉じるボタン.
	/// </summary>
	[SerializeField] protected GameObject closeButton;

	/// <summary>
	/// デイリがお題表示
	/// </summary>
	[SerializeField] protected GameObject dailyBonusRoot;
	/// <summary>
	/// AppearTVFrame scales this ribbon in from zero width to 1.1 over 0.5 s.
	/// </summary>
	[SerializeField] protected GameObject dailyBonusRibbon;
	/// <summary>
	/// Each character starts at zero scale and grows to one after a 0.5 s delay, once the ribbon
	/// has grown; OnCompleteAppearCharacter then keeps it pulsing.
	/// </summary>
	[SerializeField] protected List<GameObject> dailyBonusCharacters = new List<GameObject>();

	/// <summary>
	/// 星.
	/// </summary>
	[SerializeField] protected ParticleSystem star;
	
	/// <summary>
	/// フレアの花.
	/// </summary>
	[SerializeField] protected LoginBonusObject fireFlower;
	
	/// <summary>
	/// プレゼントボックス表示用.
	/// </summary>
	private readonly List<LoginBonusPresentBox> m_presentBoxies = new List<LoginBonusPresentBox>();
	
	/// <summary>
	/// 雲表示用.
	/// </summary>
	private readonly List<LoginBonusCloud> m_clouds = new List<LoginBonusCloud>();
	
	/// <summary>
	/// 木の種類.
	/// </summary>
	[SerializeField] protected List<LoginBonusObject> treeObjs = new List<LoginBonusObject>(); 
	
	/// <summary>
	/// 木表示用.
	/// </summary>
	private readonly List<LoginBonusObject> m_trees = new List<LoginBonusObject>();

	/// <summary>
	/// 草表示用.
	/// </summary>
	private readonly List<LoginBonusObject> m_nearWeeds = new List<LoginBonusObject>();

	/// <summary>
	/// 草表示用.
	/// </summary>
	private readonly List<LoginBonusObject> m_farWeeds = new List<LoginBonusObject>();

	/// <summary>
	/// 建物表示
	/// </summary>
	[SerializeField] protected List<LoginBonusObject> building = new List<LoginBonusObject>(); 
	
	/// <summary>
	/// 建物表示用.
	/// </summary>
	private readonly List<LoginBonusObject> m_buildings = new List<LoginBonusObject>();

	/// <summary>
	/// 初期状態の板のスケール.
	/// </summary>
	private Vector3 m_skyPlaneDefaultScale = Vector3.one;

	/// <summary>
	/// 以前の画像のデフォルトスケール.
	/// </summary>
	private Vector3 m_prevImageDefaultScale = Vector3.one;
	
	/// <summary>
	/// 位置変化率
	/// </summary>
	private float m_basePositionRate = 0;
	
	/// <summary>
	/// 初めのときの位置変化率
	/// </summary>
	private float m_startPositionRate = 0;

	/// <summary>
	/// 移動速度.
	/// </summary>
	private float m_scrollVelocity = 0;
	
	/// <summary>
	/// ドラッグ用に保持しておく値
	/// </summary>
	private Vector2 m_oldPosition = Vector2.zero;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected void Awake() {
		// The binding context must be on this same GameObject; Setup passes the view model to it.
		m_bindingContext = this.GetComponent<President.Binders.BindingContext>();
		// The sky plane's authored scale is saved before Start flattens it, so AppearTVFrame can
		// grow it back to this size.
		m_skyPlaneDefaultScale = this.skyPlane.transform.localScale;
		// The close button stays invisible until today's box has opened and the step is Idle.
		this.closeButton.transform.localScale = Vector3.zero;
	}

	/// <summary>
	/// Setup the specified vm.
	/// </summary>
	/// <param name="vm">Vm.</param>
	public void Setup (President.ViewModels.LoginBonusViewModel vm) {
		// Start dereferences m_viewModel, so this has to be called before Start runs.
		m_viewModel = vm;
		m_bindingContext.SetViewModel(vm);
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start() {
		// The scroll rate starts at today's bonus index i, cast to int, so the view opens centred
		// on today's box. The static copy is set before any strip object is spawned.
		base.Start();
		
		// スタート時は現在の値と同じ
		m_startPositionRate = m_basePositionRate = (int)m_viewModel.LoginBonusModel.i;
		
		// static値を設定しておく
		LoginBonusObject.basePositionRate = m_basePositionRate;

		// プレゼント箱の生成
		var i = 0;
		// One box is made per bonusList entry at slot i, showing day number i+1. The first
		// argument marks the days before today; for example, with i = 2, boxes 0 and 1 get true
		// and box 2 is the one AppearFirst opens.
		foreach (var bonus in this.m_viewModel.LoginBonusModel.bonusList) {
			var p = GameObject.Instantiate(this.presentBox).GetComponent<LoginBonusPresentBox>();
			// Names come out zero-padded, such as Present00 and Present01.
			p.name = "Present" + i.ToString("00");
			p.transform.parent = this.objectRoot.transform;
			p.Setup(i < (int)m_viewModel.LoginBonusModel.i, i + 1, bonus, i);
			p.depth = -10;
			m_presentBoxies.Add(p);
			i++;
		}
		// 雲の生成
		for (var j = 0; j < 20; j++) {
			// There are 20 clouds at random slots from -5 to Count+5, so they also cover the edges
			// past the first and last box. Each has a random height of 45–200 and a uniform scale
			// of 0.2–0.75.
			var c = GameObject.Instantiate(this.cloud.gameObject).GetComponent<LoginBonusCloud>();
			c.transform.parent = this.objectRoot.transform;
			var scale = Random.Range(0.2f, 0.75f);
			c.Setup(Random.Range(-5f, m_presentBoxies.Count + 5), Random.Range(45f, 200f), new Vector3(scale, scale, 1f));
			c.depth = 5;
			m_clouds.Add(c);
		}
		
		// The guard prevents a modulo by zero. Count+3 buildings cycle through the prefabs at
		// slots i-1.5; for example, 7 boxes give 10 buildings at -1.5, -0.5, …, 7.5.
		if (building.Count > 0) {
			var listCount = m_presentBoxies.Count;
			for (i = 0; i < listCount + 3; i++) {
				var t = GameObject.Instantiate(building[i % building.Count].gameObject).GetComponent<LoginBonusObject>();
				t.transform.parent = this.objectRoot.transform;
				t.Setup(i - 1.5f, -67f, Vector3.one);
				t.depth = 2;
				m_buildings.Add(t);
			}
		}

        // Count+2 trees cycle through treeObjs at slots i-1; for example, 7 boxes give 9 trees at
        // -1 through 7. Unlike the other objects, trees get no depth here.
        if (treeObjs.Count > 0) {
            var listCount = m_presentBoxies.Count;
            for (i = 0; i < listCount + 2; i++) {
                var t = GameObject.Instantiate(treeObjs[i % treeObjs.Count].gameObject).GetComponent<LoginBonusObject>();
                t.transform.parent = this.objectRoot.transform;
                t.Setup(i - 1, -66f, Vector3.one);
                m_trees.Add(t);
            }
        }

        // 草の生成
		for (var j = 0; j < 20; j++) {
			// There are 20 far weeds at random slots from -5 to Count+5, with heights of -70 to
			// -67 and scales of 0.3–0.5, just behind the boxes at depth -5.
			var w = GameObject.Instantiate(this.weed.gameObject).GetComponent<LoginBonusObject>();
			w.transform.parent = this.objectRoot.transform;
			var scale = Random.Range(0.3f, 0.5f);
			w.Setup(Random.Range(-5f, m_presentBoxies.Count + 5), Random.Range(-70f, -67f), new Vector3(scale, scale, 1f));
			w.depth = -5;
			m_farWeeds.Add(w);
		}
		// Near weeds are placed every second slot starting at -2 while i < Count+4; for example, 7
		// boxes give i = 0,2,…,10, so six weeds at -2,0,2,4,6,8. At depth -80 they sit in front of
		// everything else.
		for (i = 0; i < m_presentBoxies.Count + 4; i += 2) {
			var w = GameObject.Instantiate(this.weed.gameObject).GetComponent<LoginBonusObject>();
			w.transform.parent = this.objectRoot.transform;
			w.Setup(-2 + i, -185, new Vector3(1f, 1f, 1f));
			w.depth = -80;
			m_nearWeeds.Add(w);
		}
		
		// 日数
		m_roundBoard = GameObject.Instantiate(this.roundBoardObj.gameObject).GetComponent<LoginBonusRoundBoard>();
		// The round board shows the round number half a slot before today's box.
		m_roundBoard.transform.parent = this.objectRoot.transform;
		// The board's x argument is the slot position, m_basePositionRate - 0.5, matching the way
		// the other objects are placed by slot.
		m_roundBoard.Setup(
			(int)m_viewModel.LoginBonusModel.round,
			m_basePositionRate - 0.5f,
			-82.5f,
			new Vector3(0.75f, 0.75f, 1)
		);
		// At depth -10 the board sits level with the present boxes.
		m_roundBoard.depth = -10;
		
		// 位置合わせ
		objectRoot.transform.localPosition = new Vector3(0, -250, -50);
		// The strip and the ground start 250 units low, and AppearFirst tweens both up to y = 0.
		archGround.transform.localPosition = new Vector3(0, -250, -50);
		
		// 空
		skyPlane.transform.localScale = new Vector3(m_skyPlaneDefaultScale.x, 0, m_skyPlaneDefaultScale.z);
		
		// 花火の調整スペシャルサンキュー用
		fireFlower.positionRate = GetPositionRateMax();
		
		// At this point the sky plane has zero height and fireFlower sits at the last slot; the
		// coroutine grows the sky back after closing the screen image.
		StartCoroutine(AppearTVFrame());
	}
	
	/// <summary>
	/// 位置変化率の最大値.
	/// 現状はプレゼントの数で決まるけどここで調整する
	/// </summary>
	/// <returns>The position rate max.</returns>
	private float GetPositionRateMax() {
		// This is the last box's index: the upper clamp in Update, the divisor that maps the
		// scroll to 0–1 for UpdateColor, and the base of the fireworks threshold.
		return m_presentBoxies.Count - 1; 
	}
	
	/// <summary>
	/// TVフレームの表示をする.
	/// </summary>
	/// <returns>The TV frame appear.</returns>
	private IEnumerator AppearTVFrame() {
		// The screen effect moves to the front depth so the monitor frame draws over the panel;
		// RemoveLoginBonus calls SetDepthDefault to undo this.
		President.SingletonBehaviour<President.Grid.GridCamera>.Instance.ScreenEffect.SetDepthFront();
		President.SingletonBehaviour<President.Grid.GridCamera>.Instance.ScreenEffect.MonitorFramePlane.SetActive(true);
		// This one-second frame tween is not waited on and runs alongside the rest of the
		// coroutine. iTween finds OnUpdateTVFrameAppear by its name, so renaming that method
		// breaks the call.
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 0.0f, "to", 1.0f, "time", 1.0f,
			"easetype", iTween.EaseType.easeInOutQuad,
			"onupdate", "OnUpdateTVFrameAppear"
		));

		// The rendering plane's current scale is saved so that RemoveLoginBonus can restore it.
		m_prevImageDefaultScale = President.SingletonBehaviour<President.Grid.GridCamera>.Instance.ScreenEffect.RenderingPlane.transform.localScale;
		// The screen image is squashed to zero height and 10 wide, then switched off once the 0.25
		// s tween ends.
		iTween.ScaleTo(President.SingletonBehaviour<President.Grid.GridCamera>.Instance.ScreenEffect.RenderingPlane.gameObject, iTween.Hash(
			"scale", new Vector3(10f, 0, 1),
			"time", 0.25f,
			"easetype", iTween.EaseType.easeInOutQuad
			));
		yield return new WaitForSeconds(0.25f);
		President.SingletonBehaviour<President.Grid.GridCamera>.Instance.ScreenEffect.RenderingPlane.SetActive(false);

		// ふーど的な登場.
		m_basePositionRate = m_startPositionRate;
		
		// The sky plane grows back from zero height to the scale saved in Awake.
		iTween.ScaleTo(skyPlane, iTween.Hash(
			"scale", m_skyPlaneDefaultScale,
			"time", 0.25f,
			"easetype", iTween.EaseType.easeInOutQuad
			));
		yield return new WaitForSeconds(0.25f);

		dailyBonusRoot.SetActive(true);
		dailyBonusRibbon.transform.localScale = new Vector3(0f, 1, 1);
		// The ribbon widens from zero to 1.1 over 0.5 s.
		iTween.ScaleTo(dailyBonusRibbon, iTween.Hash(
			"scale", new Vector3(1.1f, 1f, 1f),
			"time", 0.5f,
			"easetype", iTween.EaseType.easeInOutQuad
			));
		// Each character receives itself as the oncomplete parameter, so OnCompleteAppearCharacter
		// knows which object to pulse.
		foreach( var character in dailyBonusCharacters ) {
			character.transform.localScale = new Vector3(0, 0, 1);
			iTween.ScaleTo(character, iTween.Hash(
				"scale", Vector3.one,
				"time", 0.25f,
				"delay", 0.5f,
				"easetype", iTween.EaseType.easeInOutQuad,
				"oncomplete", "OnCompleteAppearCharacter",
				"oncompletetarget", gameObject,
				"oncompleteparams", character
			));
		}		

		// AppearFirst begins without waiting for the character tweens.
		StartCoroutine(AppearFirst());
	}
	
	/// <summary>
	/// TVフレーム表示中.
	/// </summary>
	/// <param name="value">Value.</param>
	protected void OnUpdateTVFrameAppear(float value) {
		
		// Driven by the 0→1 tween from AppearTVFrame, the frame shrinks from 1.5× its base scale
		// to the base scale while its tint alpha rises from 0 to 0.5; for example, value 0.5 gives
		// 1.25× and alpha 0.25.
		GameObject frame = President.SingletonBehaviour<President.Grid.GridCamera>.Instance.ScreenEffect.MonitorFramePlane;
		Vector2 baseScale = President.SingletonBehaviour<President.Grid.GridCamera>.Instance.ScreenEffect.GetPlaneScale();
		
		frame.transform.localScale = new Vector3(
			Mathf.Lerp(baseScale.x * 1.5f, baseScale.x, value),
			Mathf.Lerp(baseScale.y * 1.5f, baseScale.y, value),
			1
			);
		frame.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f * value));
	}
	
	/// <summary>
	/// After popping in, a character pulses between scale 1 and 1.2 forever, 0.5 s each way.
	/// </summary>
	protected void OnCompleteAppearCharacter( GameObject c ) {
		iTween.ScaleTo(c, iTween.Hash(
			"scale", (Vector3.one * 1.2f),
			"time", 0.5f,
			"easetype", iTween.EaseType.easeOutQuad,
			"looptype", iTween.LoopType.pingPong
		));
	}

	/// <summary>
	/// 登場.
	/// </summary>
	/// <returns>The first.</returns>
	private IEnumerator AppearFirst() {
		// Strip and ground rise together in 0.3 s, and easeOutBack lets them overshoot slightly.
		iTween.MoveTo(objectRoot.gameObject, iTween.Hash(
			"y", 0f,
			"islocal", true,
			"time",0.3f,
			"easetype", iTween.EaseType.easeOutBack
		));
		
		iTween.MoveTo(archGround.gameObject, iTween.Hash(
			"y", 0f,
			"islocal", true,
			"time", 0.3f,
			"easetype", iTween.EaseType.easeOutBack
		));
		
		yield return new WaitForSeconds(0.3f);
		
		// Each spawned object gets its own 0→1 tween, which iTween delivers by name to an
		// OnUpdateAppear method on that object.
		foreach (var w in m_nearWeeds) {
			iTween.ValueTo(w.gameObject, iTween.Hash(
				"from", 0.0f, "to", 1.0f, "time", 0.3f,
				"easetype", iTween.EaseType.easeOutQuad,
				"onupdate", "OnUpdateAppear"
				));
		}
		iTween.ValueTo(m_roundBoard.gameObject, iTween.Hash(
			"from", 0.0f, "to", 1.0f, "time", 0.3f,
			"easetype", iTween.EaseType.easeOutQuad,
			"onupdate", "OnUpdateAppear"
			));
		foreach (var w in m_farWeeds) {
			iTween.ValueTo(w.gameObject, iTween.Hash(
				"from", 0.0f, "to", 1.0f, "time", 0.3f,
				"easetype", iTween.EaseType.easeOutQuad,
				"onupdate", "OnUpdateAppear"
				));
		}
		foreach (var w in m_trees) {
			iTween.ValueTo(w.gameObject, iTween.Hash(
				"from", 0.0f, "to", 1.0f, "time", 0.3f,
				"easetype", iTween.EaseType.easeOutQuad,
				"onupdate", "OnUpdateAppear"
				));
		}
		foreach (var w in m_buildings) {
			iTween.ValueTo(w.gameObject, iTween.Hash(
				"from", 0.0f, "to", 1.0f, "time", 0.3f,
				"easetype", iTween.EaseType.easeOutQuad,
				"onupdate", "OnUpdateAppear"
				));
		}
		foreach (var w in m_clouds) {
			iTween.ValueTo(w.gameObject, iTween.Hash(
				"from", 0.0f, "to", 1.0f, "time", 0.3f,
				"easetype", iTween.EaseType.easeOutQuad,
				"onupdate", "OnUpdateAppear"
				));
		}
		
		// The sound plays as the objects start to appear.
		Singleton<SoundManager>.Instance.PlaySE("001_tap_ok");
		
		yield return new WaitForSeconds(0.1f);
		
		// Together with the line above, this waits 0.6 s in total before the box opens.
		yield return new WaitForSeconds(0.5f);
		m_step = eStep.Get;

		// ゲット！(先頭フェードイン)
		this.m_presentBoxies[(int)m_viewModel.LoginBonusModel.i].PlayOpen(()=>{
			Singleton<SoundManager>.Instance.PlaySE("054_e_build_comp");
		}, ()=>{
			// From Idle on, drag and close input are accepted. After the close button grows,
			// dailyBonusRoot is parented back to this panel.
			m_step = eStep.Idle;
			iTween.ScaleTo(closeButton, iTween.Hash(
				"scale", Vector3.one,
				"time", 0.5f,
				"easetype", iTween.EaseType.easeOutBack
				));
			
			// 戻す
			dailyBonusRoot.transform.parent = this.transform;
			
		});
	}
	
	/// <summary>
	/// 板表示.
	/// </summary>
	/// <param name="value">Value.</param>
	protected void OnUpdateFirstRotate(float value) {
		// This overwrites the scroll position directly, and Update clamps it in the same frame.
		m_basePositionRate = value;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	protected override void Update() {
		base.Update();
		// The rate is in box slots and the velocity in slots per second.
		m_basePositionRate += m_scrollVelocity * Time.deltaTime;
		if (Mathf.Abs(m_scrollVelocity) > 0) {
			// The velocity loses 15% each frame, so the glide length depends on the frame rate;
			// for example, 2 becomes 1.7 and then 1.445.
			m_scrollVelocity *= 0.85f;
		}
		
		// うまいこと最大値を絞る
		if (m_basePositionRate < 0) {
			// The rate is clamped to the range from 0 to the last box index.
			m_basePositionRate = 0;
		}
		if (m_basePositionRate > GetPositionRateMax()) {
			m_basePositionRate = GetPositionRateMax();
		}
		
		// static値を常に更新しておく
		LoginBonusObject.basePositionRate = m_basePositionRate;
		
		// 背景の板を回す
		archGroundSprite.renderer.material.SetFloat("_Rotation", LoginBonusObject.devidedDegree * m_basePositionRate * Mathf.Deg2Rad);
		
		// 背景の色変える
		UpdateColor(m_basePositionRate / GetPositionRateMax());

        // スペシャルサンキュー下部の花火エフェクトを再生する。
        if (m_basePositionRate > GetPositionRateMax() - 2) {
            // Before this point, the ground shader's _Rotation is set to devidedDegree times the
            // rate (in radians), and UpdateColor gets the rate divided by the max. The fireworks
            // loop plays within two slots of the end; for example, with 7 boxes, max is 6, so it
            // plays for rates above 4. It starts only if it is not already playing.
            if (!Singleton<SoundManager>.Instance.CheckPlay("014_e_hanabi")) {
                Singleton<SoundManager>.Instance.PlaySE("014_e_hanabi");
            }
        } else {
            // Outside that range, the sound fades out over 0.1 s if it is playing.
            if (Singleton<SoundManager>.Instance.CheckPlay("014_e_hanabi")) {
                Singleton<SoundManager>.Instance.StopSE("014_e_hanabi", 0.1f);
            }
        }

	}
	
	/// <summary>
	/// 通天の色を更新する.
	/// </summary>
	/// <param name="timeRate">Time rate.</param>
	private void UpdateColor(float timeRate) {
		// The arrays share one index: 0 is the ground centre, 1 the ground edge, 2 the sky centre,
		// 3 the sky edge, 4 the clouds and 5 the trees.
		var morningColors = new Color[] {
			Color.white,
			new Color(62f / 255, 62f / 255, 62f / 255, 1.0f),
			new Color(166f / 255, 247f / 255, 1, 1),
			new Color(0, 206f / 255, 1, 1),
			Color.white,
			Color.white,
		};
		var eveningColors = new Color[] {
			new Color(238f / 255, 64f / 255, 0, 1),
			new Color(79f / 255, 63f / 255, 13f / 255, 1.0f),
			new Color(240f / 255, 204f / 255, 0, 1),
			new Color(234f / 255, 150f / 255, 0, 1),
			Color.white,
			Color.white,
		};
		var nightColors = new Color[] {
			new Color(0, 118f / 255, 1, 1),
			new Color(26f / 255, 28f / 255, 68f / 255, 1.0f),
			new Color(0, 88f / 255, 228f / 255, 1),
			new Color(0, 28f / 255, 168f / 255, 1),
			new Color(169f / 255, 201f / 255, 1, 1),
			new Color(98f / 255, 138f / 255, 1, 1),
		};
		
		// The first half of the strip stays fully morning, with stars and fire flowers invisible.
		if (timeRate < 0.5f) {
			archGroundSprite.renderer.material.SetColor("_CenterColor", morningColors[0]);
			archGroundSprite.renderer.material.SetColor("_EdgeColor", morningColors[1]);
			skySprite.renderer.material.SetColor("_CenterColor", morningColors[2]);
			skySprite.renderer.material.SetColor("_EdgeColor", morningColors[3]);
			m_clouds.ForEach(c => c.Sprite.color = morningColors[4]);
			m_trees.ForEach(c => c.Sprite.color = morningColors[5]);
			SetAlphaStarFire(0);
		} else if (timeRate < 0.75f) {
			// The 0.5–0.75 band blends from morning to evening over a span of 0.2, so it is fully
			// evening from 0.7 onward; for example, 0.6 gives 0.5. Clouds and trees stay morning
			// white.
			timeRate = Mathf.Clamp01((timeRate - 0.5f) / 0.2f);
			archGroundSprite.renderer.material.SetColor("_CenterColor", Color.Lerp(morningColors[0], eveningColors[0], timeRate));
			archGroundSprite.renderer.material.SetColor("_EdgeColor", Color.Lerp(morningColors[1], eveningColors[1], timeRate));
			skySprite.renderer.material.SetColor("_CenterColor", Color.Lerp(morningColors[2], eveningColors[2], timeRate));
			skySprite.renderer.material.SetColor("_EdgeColor", Color.Lerp(morningColors[3], eveningColors[3], timeRate));
			m_clouds.ForEach(c => c.Sprite.color = morningColors[4]);
			m_trees.ForEach(c => c.Sprite.color = morningColors[5]);
			SetAlphaStarFire(0);
		} else {
			// The last quarter blends from evening to night; for example, 0.875 gives 0.5, and the
			// stars and flowers fade in by the same amount.
			timeRate = Mathf.Clamp01((timeRate - 0.75f) / 0.25f);
			archGroundSprite.renderer.material.SetColor("_CenterColor", Color.Lerp(eveningColors[0], nightColors[0], timeRate));
			archGroundSprite.renderer.material.SetColor("_EdgeColor", Color.Lerp(eveningColors[1], nightColors[1], timeRate));
			skySprite.renderer.material.SetColor("_CenterColor", Color.Lerp(eveningColors[2], nightColors[2], timeRate));
			skySprite.renderer.material.SetColor("_EdgeColor", Color.Lerp(eveningColors[3], nightColors[3], timeRate));
			m_clouds.ForEach(c => c.Sprite.color = Color.Lerp(eveningColors[4], nightColors[4], timeRate));
			m_trees.ForEach(c => c.Sprite.color = Color.Lerp(eveningColors[5], nightColors[5], timeRate));
			SetAlphaStarFire(timeRate);
		}
	}
	
	/// <summary>
	/// 星と炎のアルファ値を設定する
	/// </summary>
	private void SetAlphaStarFire(float a) {
		// The star tint alpha goes from 0 at a = 0 to 0.5 at a = 1.
		star.renderer.material.SetColor("_TintColor", Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 0.5f), a));
		// The same alpha scaling is applied to every material on every renderer under fireFlower.
		foreach (var d in fireFlower.GetComponentsInChildren<Renderer>()) {
			foreach (var m in d.materials) {
				m.SetColor("_TintColor", new Color(1, 1, 1, a * 0.5f));
			}
		}
	}
	
	/// <summary>
	/// 報酬から実際に表示する名前を取得する.
	/// </summary>
	/// <returns>The reward name.</returns>
	private string GetRewardName() {
		// The method walks the view model chain and returns an empty string at the first null
		// link.
		if (m_viewModel == null) {
			return string.Empty;
		}
		if (m_viewModel.LoginBonusModel == null) {
			return string.Empty;
		}
		if (m_viewModel.LoginBonusModel.bonus == null) {
			return string.Empty;
		}
		if (m_viewModel.LoginBonusModel.bonus.reward == null) {
			return string.Empty;
		}
		return m_viewModel.LoginBonusModel.bonus.reward.GetRewardName();
	}

	#region Events.
	/// <summary>
	/// Ons the scrolling.
	/// </summary>
	/// <param name="beginPosition">Begin position.</param>
	/// <param name="position">Position.</param>
	public void OnScrolling(Vector2 beginPosition, Vector2 position) {
		// Input is ignored outside Idle. The x delta is old minus new, so dragging left scrolls
		// forward; for example, going from 100 to 80 gives 20 × 0.05 = 1 slot/s. Each call
		// replaces the velocity instead of adding to it.
		if (m_step != eStep.Idle) {
			return;
		}
		// 移動量
		var velocity = (m_oldPosition - position);
		// 重めにしとく
		m_scrollVelocity = velocity.x * 0.05f;
		// 今回の位置をオールドへ
		m_oldPosition = position;
	}
	
	/// <summary>
	/// Ons the scroll start.
	/// </summary>
	/// <param name="beginPosition">Begin position.</param>
	public void OnScrollStart(Vector2 beginPosition) {
		// This sets the baseline so the first OnScrolling delta is measured from where the touch
		// began.
		m_oldPosition = beginPosition;
	}
	
	/// <summary>
	/// Ons the close.
	/// </summary>
	protected void OnClose() {
		// Taps before Idle are ignored, and setting Close right after blocks any repeat.
		if (m_step != eStep.Idle) {
			return;
		}
		m_step = eStep.Close;
		// The collider is disabled so the button takes no further taps while it shrinks.
		closeButton.collider.enabled = false;
		
		// The reward is sent on from today's box, using the same index i that AppearFirst opened.
		Singleton<ExpStarController>.Instance.AddRewardToPresent(
			m_presentBoxies[(int)m_viewModel.LoginBonusModel.i].effectRoot.transform,
			m_viewModel.LoginBonusModel.bonus.reward
		);

		StartCoroutine(RemoveLoginBonus());
	}
	
	/// <summary>
	/// ログインボーナスを閉じる.
	/// </summary>
	/// <returns>The login bonus.</returns>
	private IEnumerator RemoveLoginBonus() {
		// Stars and fire flowers are hidden at once rather than faded.
		star.gameObject.SetActive(false);
		fireFlower.gameObject.SetActive(false);
		
		iTween.ScaleTo(dailyBonusRoot, iTween.Hash(
			"scale", Vector3.zero,
			"time", 0.5f,
			"easetype", iTween.EaseType.easeInBack
			));
		iTween.ScaleTo(closeButton, iTween.Hash(
			"scale", Vector3.zero,
			"time", 0.25f,
			"easetype", iTween.EaseType.easeInBack
			));
		// The panel image collapses to zero height, mirroring how the screen image closed on
		// entry.
		iTween.ScaleTo(imageRoot, iTween.Hash(
			"scale", new Vector3(1f, 0, 1),
			"time", 0.25f,
			"easetype", iTween.EaseType.easeOutQuad
			));
		
		yield return new WaitForSeconds(0.25f);
		
		// The screen image is switched back on squashed, then grows to the scale saved in
		// AppearTVFrame.
		President.SingletonBehaviour<President.Grid.GridCamera>.Instance.ScreenEffect.RenderingPlane.SetActive(true);
		President.SingletonBehaviour<President.Grid.GridCamera>.Instance.ScreenEffect.RenderingPlane.transform.localScale = new Vector3(10f, 0, 1);
		iTween.ScaleTo(President.SingletonBehaviour<President.Grid.GridCamera>.Instance.ScreenEffect.RenderingPlane, iTween.Hash(
			"scale", m_prevImageDefaultScale,
			"time", 0.25f,
			"easetype", iTween.EaseType.easeInQuad
			));
		
		yield return new WaitForSeconds(0.25f);
		
		// The screen effect depth is restored before the frame fades.
		President.SingletonBehaviour<President.Grid.GridCamera>.Instance.ScreenEffect.SetDepthDefault();
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 0.0f, "to", 1.0f, "time", 0.2f,
			"easetype", iTween.EaseType.easeInOutQuad,
			"onupdate", "OnUpdateTVFrameRemove"
		));
		
		yield return new WaitForSeconds(0.2f);
		
		// Hide runs only after every closing tween has had time to finish.
		this.Hide();
	}

	/// <summary>
	/// TVフレーム表示中閉じるタイミング
	/// </summary>
	/// <param name="value">Value.</param>
	protected void OnUpdateTVFrameRemove(float value) {
		// This is the reverse of OnUpdateTVFrameAppear: the frame grows from its base scale to
		// 1.5× while its alpha falls from 0.5 to 0.
		GameObject frame = President.SingletonBehaviour<President.Grid.GridCamera>.Instance.ScreenEffect.MonitorFramePlane;
		Vector2 baseScale = President.SingletonBehaviour<President.Grid.GridCamera>.Instance.ScreenEffect.GetPlaneScale();
		
		frame.transform.localScale = new Vector3(
			Mathf.Lerp(baseScale.x, baseScale.x * 1.5f, value),
			Mathf.Lerp(baseScale.y, baseScale.y * 1.5f, value),
			1
		);
		frame.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f * (1 - value)));
	}
	#endregion

}
