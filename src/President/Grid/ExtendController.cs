/*
 * Plays the expansion effect when the user's grid area grows. In single play, HandleEvent passes
 * the old rectangle to Shot. Shot records the new area's corners, the current zoom and the growth
 * direction, then starts Process. Process runs the camera, the scrolling lines, the bulldozers and
 * the production banner in timed steps. Complete hooks the banner's finish so that it reveals the
 * new cells, tears everything down and returns the facade to normal. In multiplayer, ShotMulti
 * only flashes the given area with particles and ground effects and releases them one second
 * later. The `effects` list is shared by GridEffect, the color callbacks and OnCompleteFinalFlash,
 * which returns its entries to the facade's effect pool.
 */
#define CONFIGURATION_RELEASE

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Core;
using President.Models;
using President.Tweening;

namespace President.Grid {
	public class ExtendController : UserEventHandler {
		[SerializeField] ParticleSystem m_extendParticle;

		/// <summary>
		/// Created once in Awake and parented to this object; every particle emitted by
		/// EmitParticles goes through this one system.
		/// </summary>
		ParticleSystem m_extendParticleInstance;

		[SerializeField] Material m_fieldLineMaterial;

		public Material fieldLineMaterial {
			get { return m_fieldLineMaterial; }
		}
		[SerializeField] ExtendBulldozer bulldozer;
		[SerializeField] ExtendLine line;
		[SerializeField] ExtendProduction extendProduction;

		ExtendProduction extendProductionInstance;

		/// <summary>
		/// Holds the zoom from before Shot started, so that Complete's final callback can ease the
		/// camera back to it.
		/// </summary>
		float keepZoomValue;

		/// <summary>
		/// Set by Shot through GetExtendDirection and read by the corner helpers and
		/// GetBulldozerPopDeg, so Shot must run before Process.
		/// </summary>
		Direction direction;

		List<ExtendBulldozer> bulldozers = new List<ExtendBulldozer>();

		/// <summary>
		/// World corners of the new area in the order (x,y), (maxX,y), (maxX,maxY), (x,maxY), each
		/// shifted by the same z amount. CreateBulldozer hands this same array instance to every
		/// bulldozer.
		/// </summary>
		Vector3[] basePositions = new Vector3[] { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero };

		/// <summary>
		/// Index 0 hangs on the top-left UI anchor and index 1 on the bottom-left one; Cleanup
		/// destroys both and resets them to null.
		/// </summary>
		ExtendLine[] lines = new ExtendLine[2];

		#region MonoBehaviour

		public override bool handleAllUsers {
			get {
				return Session.current.isMulti;
			}
		}

		/// <summary>
		/// The param's type depends on the mode: a FreeArea in multiplayer, and otherwise a
		/// RectArea holding the area before expansion. Any other type makes the cast throw.
		/// </summary>
		public override void HandleEvent(UserModel.Event evt) {
			if(evt.type == UserModel.EventType.EXTEND) {
				if(Session.current.isMulti) {
					ShotMulti((FreeArea)evt.param);
				}
				else {
					Shot((RectArea)evt.param);
				}
			}
		}

		/// <summary>
		/// Every later EmitParticles call needs this instance, so both effect paths rely on Awake
		/// having run first.
		/// </summary>
		void Awake() {
			// パーティクルを生成
			m_extendParticleInstance = Instantiate(m_extendParticle) as ParticleSystem;
			m_extendParticleInstance.transform.parent = this.transform;
		}

		void ShotMulti(FreeArea past) {
			Singleton<SoundManager>.Instance.PlaySE("117_e_expansion_end");
			EmitParticles(past);
			GridEffect(past);

			// The one-second wait outlasts GridEffect's 0.5 s fade, so the effects are discarded
			// only after they have become transparent.
			StartCoroutine(DelayMultiCleanup(1f));
		}
		IEnumerator DelayMultiCleanup(float time) {
			yield return new WaitForSeconds(time);

			OnCompleteFinalFlash();
		}

		/// <summary>
		/// 拡張エフェクトを開始します。
		/// </summary>
		/// <param name="past">古い領域</param>
		void Shot(RectArea past) {
			//　フレンド表示中
			if(facade.session.isFriendView) {
				// In friend view only the field lines are refreshed, with no animation, camera
				// move or UI lock.
				facade.UpdateLines();
				return;
			}

			// The corners come from the current, already expanded area, while `past` still holds
			// the old one.
			var range = facade.currentUser.area.range;

			basePositions[0] = GridFacade.GridToWorld(new Vector2(range.x, range.y));
			basePositions[1] = GridFacade.GridToWorld(new Vector2(range.maxX, range.y));
			basePositions[2] = GridFacade.GridToWorld(new Vector2(range.maxX, range.maxY));
			basePositions[3] = GridFacade.GridToWorld(new Vector2(range.x, range.maxY));
			basePositions[0].z += 2900f;
			basePositions[1].z += 2900f;
			basePositions[2].z += 2900f;
			basePositions[3].z += 2900f;

			// The zoom must be saved here, before Process zooms to PinchMin, or the restore would
			// return to the zoomed-in value.
			keepZoomValue = gridCamera.zoomValue;
			direction = GetExtendDirection(past, range);
			StartCoroutine(Process(past));
		}

		/// <summary>
		/// The checks run in order and the first match wins. Example: before x=0, width 10 and
		/// after x=0, width 14 gives UR. Before y=5 and after y=2 with a greater height gives UL.
		/// If nothing matches, such as when the area did not grow, the result falls back to UL.
		/// </summary>
		Direction GetExtendDirection(RectArea before, RectArea after) {
			// 上
			if(before.y > after.y && before.height < after.height) {
				return Direction.UL;
			}
			// 右
			if(before.x == after.x && before.width < after.width) {
				return Direction.UR;
			}
			// 左
			if(before.x > after.x && before.width < after.width) {
				return Direction.BL;
			}
			// 下
			if(before.y == after.y && before.height < after.height) {
				return Direction.BR;
			}
			// そのほか。ありえない。
			return Direction.UL;
		}

		Vector3 GetCameraStartPosition() {
			switch(direction) {
			case Direction.UL: return basePositions[0];
			case Direction.UR: return basePositions[1];
			case Direction.BL: return basePositions[3];
			case Direction.BR: return basePositions[2];
			}
			return basePositions[2];
		}

		/// <summary>
		/// The end corner is always the corner after the start corner in basePositions order,
		/// wrapping around: UL 0→1, UR 1→2, BR 2→3, BL 3→0.
		/// </summary>
		Vector3 GetBulldozerEndPosition() {
			switch(direction) {
			case Direction.UL: return basePositions[1];
			case Direction.UR: return basePositions[2];
			case Direction.BL: return basePositions[0];
			case Direction.BR: return basePositions[3];
			}
			return basePositions[1];
		}

		/// <summary>
		/// For each direction this is the midpoint of the start corner and the bulldozer end
		/// corner. For UR it is the middle of the maxX edge.
		/// </summary>
		Vector3 GetCameraEndPosition() {
			switch(direction) {
			case Direction.UL: return (GetCameraStartPosition() + basePositions[1]) * 0.5f;
			case Direction.UR: return (GetCameraStartPosition() + basePositions[2]) * 0.5f;
			case Direction.BL: return (GetCameraStartPosition() + basePositions[0]) * 0.5f;
			case Direction.BR: return (GetCameraStartPosition() + basePositions[3]) * 0.5f;
			}
			return (GetCameraStartPosition() + basePositions[3]) * 0.5f;
		}

		/// <summary>
		/// Total number of bulldozers: Process creates one first and the loop adds BOZ_NUM−1 more.
		/// </summary>
		private const int BOZ_NUM = 6;

		/// <summary>
		/// The timeline is: camera move (1.2 s wait), lines and first bulldozer (1 s), banner and
		/// remaining bulldozers (0.2 s), 4 s camera pan (3.5 s wait), Complete registration (0.5
		/// s), then a 1 s field-line fade-in. StartExtend is called here, while StartNormal and the
		/// UI unlock happen only in Complete's final callback.
		/// </summary>
		IEnumerator Process(RectArea past) {
			facade.StartExtend();

			// UIは
			GameUI.Instance.Lock();

			gridCamera.MoveTo(GetCameraStartPosition(), 1f, Methods.easeOutSine);
			gridCamera.ZoomTo(gridCamera.PinchMin, 1f);

			yield return new WaitForSeconds(1.2f);

			{
				lines[0] = ((GameObject)Instantiate(line.gameObject)).GetComponent<ExtendLine>();
				lines[0].transform.parent = GameUI.Instance.Anchors.LeftTop.transform;
				lines[0].transform.localPosition = new Vector3(0f, -30f, 0f);
				lines[0].transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
				lines[0].transform.localScale = new Vector3(120, 2, 1);
				lines[0].velocity = 2f;
				// Alpha starts at 0 so the 0.5 s tween fades each line in to 0.8. The two lines
				// get opposite velocities, so they scroll in opposite directions.
				lines[0].targetRenderer.material.color = new Color(1f, 1f, 1f, 0f);
				iTween.ColorTo(lines[0].targetRenderer.gameObject, iTween.Hash("color", new Color(1f, 1f, 1f, 0.8f), "time", 0.5f, "oncomplete", "OnCompleteEnter"));

				lines[1] = ((GameObject)Instantiate(line.gameObject)).GetComponent<ExtendLine>();
				lines[1].transform.parent = GameUI.Instance.Anchors.LeftBottom.transform;
				lines[1].transform.localPosition = new Vector3(0f, 30f, 0f);
				lines[1].transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
				lines[1].transform.localScale = new Vector3(120, 2, 1);
				lines[1].velocity = -2f;
				lines[1].targetRenderer.material.color = new Color(1f, 1f, 1f, 0f);
				iTween.ColorTo(lines[1].targetRenderer.gameObject, iTween.Hash("color", new Color(1f, 1f, 1f, 0.8f), "time", 0.5f, "oncomplete", "OnCompleteEnter"));
			}

			// 1台目
			bulldozers.Add(CreateBulldozer(GetBulldozerPopDeg()));
			// A zero Y scale tweened back to one makes the bulldozer pop up with an overshoot.
			bulldozers[0].transform.localScale = new Vector3(1f, 0f, 1f);
			iTween.ScaleTo(bulldozers[0].gameObject, iTween.Hash("scale", Vector3.one, "time", .5f, "easetype", iTween.EaseType.easeOutBack));

			yield return new WaitForSeconds(1f);

			{
				extendProductionInstance = ((GameObject)Instantiate(extendProduction.gameObject)).GetComponent<ExtendProduction>();
				extendProductionInstance.transform.parent = GameUI.Instance.Anchors.Center.transform;
				extendProductionInstance.transform.localPosition = new Vector3(400f, -120f, 0f);
				extendProductionInstance.transform.localScale = Vector3.one;
				iTween.MoveTo(extendProductionInstance.gameObject, iTween.Hash("x", 0f, "islocal", true, "time", 2, "easetype", iTween.EaseType.easeOutBack));

				{
					int MAX = BOZ_NUM;
					// 90 / MAX is integer division (90/6 = 15) before it becomes a float. With i =
					// 1..5, UR (pop 90) gives 105, 120, 135, 150 and 165 degrees, so the six
					// bulldozers fan across a quarter turn.
					float basedeg = 90 / MAX;
					for(int i = 1; i < MAX; ++i) {
						int deg = (int)(GetBulldozerPopDeg() + basedeg * i);
						var work = CreateBulldozer( deg);
						work.transform.localScale = new Vector3(1f, 0f, 1f);
						iTween.ScaleTo(work.gameObject, iTween.Hash("scale", Vector3.one, "time", .5f, "easetype", iTween.EaseType.easeOutBack));
						bulldozers.Add(work);
					}
					// This speed also applies to the first bulldozer, which is already in the
					// list.
					bulldozers.ForEach(
						b => {
							b.velocityValue = 200f;
						});

					Singleton<SoundManager>.Current.PlaySE("116_e_expansion_do");
				}

				yield return new WaitForSeconds(0.2f);

				{
					// The offset is the world distance between grid cell (-3,3) and the origin. It
					// is added to the midpoint of the start and end corners to set where the pan
					// ends.
					var adjustPos = GridFacade.GridToWorld(new Vector2(-3, 3)) - GridFacade.GridToWorld(new Vector2(0, 0));
					gridCamera.MoveTo((GetCameraStartPosition() + GetBulldozerEndPosition()) * 0.5f + adjustPos, 4f, Methods.easeOutSine);
					gridCamera.ZoomTo(gridCamera.pinchMax, 4f);
				}

				// ブルドーザ拡張分の演出
				yield return new WaitForSeconds(3.5f);

				// Complete only registers callbacks, so the coroutine goes on after 0.5 s whether
				// or not the banner has finished.
				Complete(() => {
					// 領域を更新。先にやっといたほうが拡張したパーティクルとかが出せるね。
					var nowgets = facade.currentUser.buildings.buildableArea;
					// The old area is subtracted from the current buildable area, so effects and
					// particles appear only on newly gained cells.
					var gets = President.Models.IAreaExtensions.Sub(nowgets, past);

					GridEffect(gets);
					EmitParticles(gets);
					facade.UpdateLines();
				});

				yield return new WaitForSeconds(0.5f);

				// 白いフラッシュの上から徐々に下に通常のグリッドを塗っていく
				yield return TweenExtensions.Tween01(this)
					.OnUpdate(OnUpdateFieldLineFadeIn).Duration(1).Curve(Methods.easeOutSine).Invoke().instruction;

				yield break;
			}
		}

		/// <summary>
		/// Sets the first bulldozer's angle: UL 0, UR 90, BR 180, BL 270. The loop in Process adds
		/// 15-degree steps to it.
		/// </summary>
		float GetBulldozerPopDeg() {
			switch(direction) {
			case Direction.UL: return 0f;
			case Direction.UR: return 90f;
			case Direction.BL: return 270f;
			case Direction.BR: return 180f;
			}
			return 0f;
		}

		/// <summary>
		/// Of the two callbacks given to the banner, the first reveals the new cells, stops the
		/// line loops, fades the lines out and shrinks the bulldozers. The second restores the
		/// zoom, cleans up, unlocks the UI and returns the facade to normal.
		/// </summary>
		void Complete(System.Action onComplete) {
			extendProductionInstance.OnComplete(() => {
				onComplete();
				// ラインのループを止めて即座に非表示
				iTween.StopByName(lines[0].targetRenderer.gameObject, "loop");
				iTween.StopByName(lines[1].targetRenderer.gameObject, "loop");
				iTween.ColorTo(lines[0].targetRenderer.gameObject, iTween.Hash("color", new Color(1f, 1f, 1f, 0f), "time", 0.5f));
				iTween.ColorTo(lines[1].targetRenderer.gameObject, iTween.Hash("color", new Color(1f, 1f, 1f, 0f), "time", 0.5f));
				bulldozers.ForEach(b => {
					b.isValidLoop = false;
					b.isValidParticle = false;
					iTween.ScaleTo(b.gameObject, iTween.Hash("scale", new Vector3(1, 0, 1), "time", .5f, "easetype", iTween.EaseType.easeInBack));
				});
			}, () => {
				gridCamera.ZoomTo(keepZoomValue, 1f, Methods.easeOutSine);
				Cleanup();
				GameUI.Instance.Unlock();
				facade.StartNormal();
			});
		}

		/// <summary>
		/// Each bulldozer is parented to this object and receives its angle together with the
		/// shared corner array.
		/// </summary>
		ExtendBulldozer CreateBulldozer(float degree) {
			var instance = ((GameObject)Instantiate(bulldozer.gameObject)).GetComponent<ExtendBulldozer>();
			instance.transform.parent = transform;
			instance.Setup(degree, basePositions);
			return instance;
		}

		/// <summary>
		/// Each cell gets three particles. Each one is offset by up to ±20 in x and y, rises at
		/// 16–96 units per second, has a random size of 2.4–46 and lives 2.4–3.2 s.
		/// </summary>
		void EmitParticles(IArea area) {
			foreach(var p in area) {
				for(int i = 0; i < 3; ++i) {
					var offset = new Vector3(UnityEngine.Random.Range(-20f, 20f), UnityEngine.Random.Range(-20f, 20f), 0);
					m_extendParticleInstance.Emit(GridFacade.GridToWorld(p) + offset, Vector3.up * UnityEngine.Random.Range(16f, 96f), UnityEngine.Random.Range(2.4f, 46f), UnityEngine.Random.Range(2.4f, 3.2f), Color.white);
				}
			}
		}

		/// <summary>
		/// Filled by GridEffect across calls, recolored by the tween callbacks, and emptied only in
		/// OnCompleteFinalFlash.
		/// </summary>
		List<GroundEffect> effects = new List<GroundEffect>();

		void GridEffect(IArea area) {
			foreach(var p in area) {
				// エフェクト生成
				var work = facade.effects.Acquire<GroundEffect>(GridEffects.Type.GROUND_EFFECT_FOR_EXTEND);
				work.Set(p, President.Grid.GridEffect.Rotation.NONE);
				effects.Add(work);
			}

			// iTween calls OnUpdateGridColor by name, so renaming that method silently stops the
			// 0.5 s fade from opaque to transparent.
			iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", .5f, "onupdate", "OnUpdateGridColor"));
		}

		void OnUpdateGridColor(float value) {
			// アルファ値を増減
			Color col = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), value);
			effects.ForEach(y => y.color = col);
		}

		void OnUpdateGridColorSin(float value) {
			// アルファ値を増減
			float val = Mathf.Sin(value * 180 * Mathf.Deg2Rad);
			Color col = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 0.5f), val);
			effects.ForEach(y => y.color = col);
		}



		void OnUpdateFieldLineFadeOut(float f) {
			fieldLineMaterial.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), f);
		}
		void OnUpdateFieldLineFadeIn(float f) {
			fieldLineMaterial.color = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), f);
		}

		/// <summary>
		/// Destroys the lines without a null check, so it requires Process to have created them
		/// first. The pulse tween started here ends in OnCompleteFinalFlash, which releases the
		/// ground effects.
		/// </summary>
		void Cleanup() {
			iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 2f, "onupdate", "OnUpdateGridColorSin", "oncomplete", "OnCompleteFinalFlash"));

			bulldozers.ForEach(b => Destroy(b.gameObject));
			bulldozers.Clear();
			Destroy(lines[0].gameObject);
			lines[0] = null;
			Destroy(lines[1].gameObject);
			lines[1] = null;
			if(extendProductionInstance != null) {
				Destroy(extendProductionInstance.gameObject);
				extendProductionInstance = null;
			}
		}
		void OnCompleteFinalFlash() {
			// Each effect is first marked for discard, and the whole batch is then committed in a
			// single call.
			effects.Clear(x => {
				facade.effects.RequestDiscard(x);
			});
			facade.effects.CommitDiscard();
		}
		#endregion
	}


	/// <summary>
	/// Queues tutorial instructions from user events and runs them one at a time.
	/// </summary>
	public class InstructionsController : UserEventHandler {
		#region members
		private Queue<Tutorial.Instructions> m_queue = new Queue<Tutorial.Instructions>();
		#endregion

		#region methods
		public override void HandleEvent(UserModel.Event evt) {
			if(evt.type == UserModel.EventType.INSTRUCTIONS) {
				m_queue.Enqueue((Tutorial.Instructions)evt.param);
			}
		}
		#endregion


		#region monobehaviour
		void Update() {
			// Runs at most one instruction per frame, in arrival order, and only when no panel is
			// showing and the tutorial is idle.
			if(!Views.PanelManager.Instance.IsShowing && m_queue.Any() && !Tutorial.TutorialController.Instance.processing) {
				Tutorial.TutorialController.Instance.ExecuteInstruction(m_queue.Dequeue());
			}
		}
		#endregion
	}
}
