/*
 * Plays a short cut-in for a staff member acting on a building, driven by a phase state machine.
 * Setup places a temporary building copy over the real building's screen position, spawns a tap
 * effect and starts the TapEffect phase. Update counts down 0.5 seconds while keeping the copy
 * over the building, then SetupAppear slides in the character, text, slash lines and an enlarged
 * copy using iTween. When the character's slide ends, OnCompleteCharaAppear starts the exit
 * tweens, and the end of the character's removal sets the End phase that IsComplete reports. Setup
 * must run before the first Update, which reads baseBuilding and the copy.
 */
using UnityEngine;
using President.Grid;
using President.Models;
using President.Models.Defs;

/// <summary>
/// スペシャリストのカットイン
/// </summary>
public class SpecialistCutIn : MonoBehaviour {
	[SerializeField]
	GameObject tapEffect = null;
	[SerializeField]
	GameObject text = null;
	[SerializeField]
	GameObject textSpr = null;
	[SerializeField]
	GameObject root = null;
	[SerializeField]
	GameObject bg = null;
	[SerializeField]
	GameObject waveBg = null;
	[SerializeField]
	GameObject bgLineTop = null;
	[SerializeField]
	GameObject bgLineBottom = null;
	[SerializeField]
	GameObject character = null;
	[SerializeField]
	GameObject shadow = null;

	/// <summary>
	/// Root that holds the temporary building; created in SetupTempBuilding and rescaled for entry
	/// and exit.
	/// </summary>
	GameObject temporaryBuildingRoot = null;
	Building temporaryBuilding = null;

	/// <summary>
	/// Viewport offsets of the slash lines; the same values are passed to the wave background
	/// material as _OffsetViewPortX and _OffsetViewPortY.
	/// </summary>
	Vector2 slashPosition = new Vector2(4.35f, 2);
	/// <summary>
	/// Angles in degrees for the two slash lines, also set on the wave material.
	/// </summary>
	float bottomSlashDeg = 22;
	float topSlashDeg = 30;

	/// <summary>
	/// Filled in Awake: the base slot is the initial local position plus 50 on x, and the removal
	/// start lies a further 100 on x.
	/// </summary>
	Vector3 characterBasePosition = Vector3.zero;
	Vector3 characterRemoveStartPosition = Vector3.zero;
	/// <summary>
	/// Character position from the previous frame; the shadow is drawn there.
	/// </summary>
	Vector3 characterOldPosition = Vector3.zero;

	/// <summary>
	/// Full wave background scale, captured in Setup before the background is collapsed to zero
	/// width.
	/// </summary>
	Vector3 bgBaseScale = Vector3.one;


	/// <summary>
	/// Seconds left in the TapEffect phase.
	/// </summary>
	float counter;
	CutInPhase step;

	StaffDef staffDef = null;
	Building baseBuilding = null;

	enum CutInPhase
	{
		TapEffect,
		Appear,
		Remove,
		End,
	}

	enum WaveStage {
		Upper,
		WaveDown,
	}

	// Use this for initialization
	void Awake()
	{
		// キャラクターの位置情報
		characterBasePosition = character.transform.localPosition + new Vector3(50, 0, 0);
		characterRemoveStartPosition = characterBasePosition + new Vector3(100, 0, 0);
	}

	/// <summary>
	/// 完了しているか
	/// </summary>
	public bool IsComplete {
		get {
			return step == CutInPhase.End;
		}
	}

	/// <summary>
	/// 初期設定
	/// </summary>
	/// <param name="buildingModel"></param>
	/// <param name="staffDef"></param>
	/// <param name="tempBuilding"></param>
	/// <param name="bustup"></param>
	public void Setup(BuildingModel buildingModel, StaffDef staffDef, Building tempBuilding, Texture2D bustup)
	{
		// Looks up the grid view of the building model; Update keeps reading its position during
		// TapEffect.
		baseBuilding = GridFacade.Instance.Retrieve(buildingModel);
		this.staffDef = staffDef;

		root.transform.localPosition = new Vector3(0, 0, 0);

		character.renderer.material.mainTexture = bustup;
		shadow.renderer.material.mainTexture = bustup;

		bgBaseScale = waveBg.transform.localScale;
		// Collapses the wave background to zero width so SetupAppear can grow it back to
		// bgBaseScale.
		waveBg.transform.localScale = new Vector3(0, bgBaseScale.y, bgBaseScale.z);

		// Maps the building from the grid camera's screen position into the GUI camera's world
		// space, so the copy sits over the real building.
		var screen = new Vector2(GridCamera.Instance.WorldToScreen(baseBuilding.transform.position).x, GridCamera.Instance.WorldToScreen(baseBuilding.transform.position).y);
		var position = GameUI.Instance.GUICamera.ScreenToWorldPoint(screen);
		position.z = -1;

		// Matches the copy's size to the grid zoom: a default ortho size of 10 and a current size
		// of 5 give a scale of 2.
		var scale = GridCamera.Instance.DefaultOrthoSize / GridCamera.Instance.camera.orthographicSize;
		temporaryBuildingRoot = SetupTempBuilding(position, new Vector3(scale, scale, 0), tempBuilding);

		// タップエフェクト
		var tap = Instantiate(tapEffect);
		tap.transform.parent = this.transform;
		position.z = -2;
		tap.transform.position = position;
		// After the world position is set, local z is forced to -2 relative to this object.
		tap.transform.localPosition = new Vector3(tap.transform.localPosition.x, tap.transform.localPosition.y, -2);
		tap.transform.localRotation = Quaternion.identity;
		tap.transform.localScale = Vector3.one;
		// The tap effect destroys itself after one second, independent of the phase machine.
		Destroy(tap, 1);

		// アイテムの位置をセット
		character.transform.localPosition = new Vector3(characterBasePosition.x - 800, characterBasePosition.y, characterBasePosition.z);
		// The shadow takes the character's x and y, which start 800 units left of the base slot,
		// but keeps its own z.
		shadow.transform.localPosition = new Vector3(character.transform.localPosition.x, character.transform.localPosition.y, shadow.transform.localPosition.z);

		// 口上を隠す
		character.SetActive(false);
		shadow.SetActive(false);
		textSpr.SetActive(false);

		// SE: タップ!!
		Singleton<SoundManager>.Current.PlaySE("039_sps_common_tap");

		// 0.5 seconds of tap effect before Update calls SetupAppear.
		counter = 0.5f;
		step = CutInPhase.TapEffect;
	}


	/// <summary>
	/// アピールのセットアップ
	/// </summary>
	void SetupAppear()
	{
		// Called once from Update when the tap countdown ends. It starts the entry tweens,
		// including the 0.8 second character slide whose completion calls OnCompleteCharaAppear.
		temporaryBuildingRoot.SetActive(true);

		// 口上を出す
		character.SetActive(true);
		shadow.SetActive(true);
		textSpr.SetActive(true);

		// 背景の色
		if (staffDef.effectColor != null) {
			// Tints through the shared material, so every renderer using that material takes the
			// colour; without an effectColor a fixed orange is used.
			waveBg.renderer.sharedMaterial.SetColor("_AddColor", staffDef.effectColor.color);
		} else {
			waveBg.renderer.sharedMaterial.SetColor("_AddColor", new Color(1, 0.5f, 0, 1));
		}

		// 人物の位置を移動してる
		iTween.MoveTo(character.gameObject, iTween.Hash(
			"position", characterRemoveStartPosition,
			"islocal", true,
			"time", 0.8f,
			"easetype", iTween.EaseType.easeOutCubic,
			"oncomplete", "OnCompleteCharaAppear",
			"oncompletetarget", this.gameObject
			));

		// 背景
		iTween.ScaleTo(waveBg.gameObject, iTween.Hash(
			"scale", bgBaseScale,
			"islocal", true,
			"time", 0.3f,
			"easetype", iTween.EaseType.easeOutQuad
			));

		// Background
		var line = GameUI.Instance.GUICamera.ViewportToWorldPoint(new Vector3(0, 0, 0) - new Vector3(slashPosition.x, slashPosition.y * GameUI.Instance.GUICamera.aspect, 0) / 2);

		// Both slash lines start at the viewport origin shifted by half of slashPosition, with y
		// scaled by the aspect ratio. At aspect 1.5 the offset is (-2.175, -1.5).
		bgLineBottom.transform.position = line;
		bgLineBottom.transform.localPosition = new Vector3(bgLineBottom.transform.localPosition.x, bgLineBottom.transform.localPosition.y, -3);
		bgLineBottom.transform.localRotation = Quaternion.Euler(0, 0, bottomSlashDeg);
		// Stretched five times along local x.
		bgLineBottom.transform.localScale = new Vector3(5, 1, 1);

		bgLineTop.transform.position = line;
		bgLineTop.transform.localPosition = new Vector3(bgLineTop.transform.localPosition.x, bgLineTop.transform.localPosition.y, -3);
		bgLineTop.transform.localRotation = Quaternion.Euler(0, 0, topSlashDeg);
		bgLineTop.transform.localScale = new Vector3(5, 1, 1);

		waveBg.renderer.sharedMaterial.SetFloat("_BottomDeg", bottomSlashDeg);
		waveBg.renderer.sharedMaterial.SetFloat("_TopDeg", topSlashDeg);
		waveBg.renderer.sharedMaterial.SetFloat("_OffsetViewPortX", slashPosition.x);
		waveBg.renderer.sharedMaterial.SetFloat("_OffsetViewPortY", slashPosition.y);

		// Textは画面の中頃
		var textPosition = GameUI.Instance.GUICamera.ViewportToWorldPoint(new Vector3(0, 0.5f, 0));
		// The text root sits at the viewport's left edge, halfway up, and is rotated to the top
		// line's angle.
		text.transform.position = textPosition;
		text.transform.localPosition = new Vector3(text.transform.localPosition.x, text.transform.localPosition.y, 0);
		text.transform.localRotation = Quaternion.Euler(0, 0, topSlashDeg);

		// テキストを動かす
		var textBasePos = textSpr.transform.localPosition;
		// The text sprite starts 300 units left and slides back to its original local position in
		// 0.3 seconds.
		textSpr.transform.localPosition = textSpr.transform.localPosition + new Vector3(-300, 0, 0);
		iTween.MoveTo(textSpr, iTween.Hash(
			"position", textBasePos,
			"islocal", true,
			"time", 0.3f,
			"easetype", iTween.EaseType.easeOutQuad
			));


		// Moves the building copy from its on-grid spot into the cut-in; it needs
		// temporaryBuildingRoot from Setup.
		SetupAppearTempBuilding();

		// 前回値を保存
		characterOldPosition = character.transform.localPosition;

		// SE: 派手SE
		Singleton<SoundManager>.Current.PlaySE("038_sps_common_cutin");

		// 次へ
		step = CutInPhase.Appear;
	}


	/// <summary>
	/// テンポラリーなビルディングのセットアップ
	/// </summary>
	/// <param name="position"></param>
	/// <param name="scale"></param>
	/// <param name="tempBuild"></param>
	GameObject SetupTempBuilding(Vector3 position, Vector3 scale, Building tempBuild)
	{
		// The passed Building becomes the copy and is reparented under a new root, where it is
		// later scaled.
		temporaryBuilding = tempBuild;

		// ちらつき防止のために、表示を有効化
		bg.renderer.enabled = true;

		// Rotationの
		var roll = new GameObject("buildingRoot");
		roll.transform.parent = this.transform;
		roll.transform.position = position;
		// Local z is forced to -1 after the world position is applied.
		roll.transform.localPosition = new Vector3(roll.transform.localPosition.x, roll.transform.localPosition.y, -1);
		roll.transform.localRotation = Quaternion.identity;
		roll.transform.localScale = scale;

		// 親を付け替える
		temporaryBuilding.transform.parent = roll.transform;

		// 必要な情報を追加する
		temporaryBuilding.color = new Color(1, 1, 1);
		temporaryBuilding.transform.localPosition = Vector3.zero;
		temporaryBuilding.transform.localRotation = Quaternion.identity;
		// A zero z scale flattens the copy along z.
		temporaryBuilding.transform.localScale = new Vector3(1, 1, 0);

		// 2.5D化
		roll.SetLayer(LayerMask.NameToLayer("GameUI"));

		return roll;
	}

	/// <summary>
	/// テンポラリーなビルディングの退場セットアップ
	/// </summary>
	void SetupAppearTempBuilding()
	{
		// World-space height of the full GUI viewport, from its bottom edge to its top edge.
		var adjastWorldHeight = (GameUI.Instance.GUICamera.ViewportToWorldPoint(Vector3.zero) - GameUI.Instance.GUICamera.ViewportToWorldPoint(Vector3.up)).y;
		var height = Mathf.Abs(adjastWorldHeight);

		// Halfway between the Bottom and LeftBottom anchors, raised 100 units.
		var center = (GameUI.Instance.Anchors.Bottom.transform.position + GameUI.Instance.Anchors.LeftBottom.transform.position) * 0.5f + Vector3.up * 100;
		temporaryBuildingRoot.transform.position = new Vector3(center.x, center.y, 0);
		// Local y is then overwritten to 10% of the viewport height below the parent's origin, at
		// z -100.
		temporaryBuildingRoot.transform.localPosition = new Vector3(temporaryBuildingRoot.transform.localPosition.x, height * -0.1f, -100);
		temporaryBuildingRoot.transform.localScale =  new Vector3(1, 1, 0);

		var collider = temporaryBuilding.sprite.Collider;
		// Bounds are recalculated so the centring below uses the mesh's current vertices.
		collider.sharedMesh.RecalculateBounds();

		var bounds = collider.sharedMesh.bounds;

		temporaryBuilding.transform.localPosition = new Vector3(-bounds.center.x, -bounds.center.y, 0);
		temporaryBuilding.transform.localRotation = Quaternion.identity;
		temporaryBuilding.transform.localScale = new Vector3(1, 1, 1);

		// Scales the copy so its mesh height is 60% of the viewport height; a height of 2 and a
		// mesh height of 4 give 0.3.
		var clampHeight = (height / bounds.size.y) * 0.6f;
		temporaryBuilding.transform.localScale = new Vector3(clampHeight, clampHeight, 1);
		// Offsets by the scaled bounds centre so the mesh centre sits on the root's origin.
		temporaryBuilding.transform.localPosition = new Vector3(-bounds.center.x * clampHeight, -bounds.center.y * clampHeight, 0);

		var localScaleBase = temporaryBuildingRoot.transform.localScale;
		// The root starts with zero height and grows back to its scale with easeOutBack.
		temporaryBuildingRoot.transform.localScale = new Vector3(localScaleBase.x, 0, localScaleBase.z);

		// カットインを出す
		iTween.ScaleTo(temporaryBuildingRoot.gameObject, iTween.Hash(
			"scale", localScaleBase,
			"time", 0.5f,
			"easetype", iTween.EaseType.easeOutBack
			));

	}

	void OnUpdateBGAppear(float value)
	{
		
	}

	void OnCompleteBGAppear()
	{
		
	}

	/// <summary>
	/// 広告のアピールの表示完了
	/// </summary>
	void OnCompleteCharaAppear()
	{
		// Charaを押し移動して消す
		{
			// Called by iTween when the character slide ends. This tween feeds 0 to 1 over 0.2
			// seconds into OnUpdateCharaRemove, and its completion ends the cut-in.
			iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", 0f,
				"to", 1f,
				"time", 0.2f,
				"easetype", iTween.EaseType.easeInQuad,
				"onupdate", "OnUpdateCharaRemove",
				"oncomplete", "OnCompleteCharaRemove"
				));
		}

		// バックグラウンドを消す
		{
			iTween.ScaleTo(waveBg.gameObject, iTween.Hash(
				"scale", new Vector3(bgBaseScale.x, 0, bgBaseScale.z),
				"time", 0.2f,
				"easetype", iTween.EaseType.easeInQuad
				));
		}

		// テンポラリーなビルディングを消す
		{
			// Squashes the copy to zero width while stretching it to five times its height.
			iTween.ScaleTo(temporaryBuildingRoot, iTween.Hash(
				"scale", new Vector3(0, temporaryBuildingRoot.transform.localScale.y * 5, bgBaseScale.z),
				"time", 0.2f,
				"easetype", iTween.EaseType.easeInQuad
				));
		}

		// 口上を消す
		{
			// Slides the text 400 units right from its current position.
			iTween.MoveTo(textSpr, iTween.Hash(
				"position", textSpr.transform.localPosition + new Vector3(400, 0, 0),
				"islocal", true,
				"time", 0.3f,
				"easetype", iTween.EaseType.easeInQuad
				));
		}

		step = CutInPhase.Remove;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		// Only TapEffect does per-frame work; the other phases are advanced by iTween callbacks.
		switch (step) {
		case CutInPhase.TapEffect:
			{
				counter -= Time.deltaTime;
				if (counter <= 0) {
					SetupAppear();
				} else if (temporaryBuilding != null) {
					// Until the countdown ends, the copy is placed over the building's screen
					// position again each frame.
					var screen = new Vector2(GridCamera.Instance.WorldToScreen(baseBuilding.transform.position).x, GridCamera.Instance.WorldToScreen(baseBuilding.transform.position).y);
					var position = GameUI.Instance.GUICamera.ScreenToWorldPoint(screen);
					position.z = -1;
					temporaryBuilding.transform.position = position;
				}
				break;
			}
		case CutInPhase.Appear:
			{
				break;
			}
		case CutInPhase.Remove:
			{
				break;
			}
		case CutInPhase.End:
			{
				break;
			}
		}

		// アイテムの影の位置を固定する
		shadow.transform.localPosition = new Vector3(characterOldPosition.x, characterOldPosition.y, shadow.transform.localPosition.z);
		// Stored after the shadow update, so the shadow always shows the character's
		// previous-frame position.
		characterOldPosition = character.transform.localPosition;
	}

	/// <summary>
	/// 退場
	/// </summary>
	void OnUpdateCharaRemove(float value)
	{
		// Moves from the removal start to 500 units right of the base slot. With a base x of 50,
		// the start is 150, the end is 550, and a value of 0.5 gives 350.
		var pos = Vector3.Lerp(characterRemoveStartPosition, characterBasePosition + Vector3.right * 500, value);
		character.transform.localPosition = pos + new Vector3(0, jumpPosY, 0);
	}

	void OnCompleteCharaRemove()
	{
		// Makes IsComplete return true.
		step = CutInPhase.End;
	}

	// ジャンプ用
	const float jumpVelocity = 250;
	float jumpPosY = 0;
}
