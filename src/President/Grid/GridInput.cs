/*
 * Turns per-frame touch input into grid interactions through one state machine driven from Update.
 * Each frame, Update casts a ray and a sphere from the first touch into the scene. It then
 * dispatches on the current Status: in NONE it decides which gesture begins (balloon collection,
 * button tap, building drag, range drag, zoom or hold), and in every other state it calls that
 * state's Process method while the touch count fits and its Stop method otherwise. The Start,
 * Process and Stop methods share m_lastPosition and m_totalScroll, the accumulated viewport-space
 * travel that separates a tap or hold from a scroll. Selection changes are announced through
 * events, and most actions are gated by GridFacade feature flags.
 */
namespace President.Grid {
	using UnityEngine;
	using System;
	using System.Linq;
	using System.Collections;
	using System.Collections.Generic;

	using President.App;
	using President.Models;
	using President.Tweening;
	using MainStates = President.App.MainStates;

	/// <summary>
	/// Start registers with FramerateController so GetRate can raise the frame rate while a finger
	/// is down; the ILockable locker lets other code suspend input handling.
	/// </summary>
	public class GridInput : SingletonBehaviour<GridInput>, IFramerateRequester, ILockable {
		private static Logger logger = new Logger("president.grid.grid_input");

		/// <summary>
		/// Every event starts with an empty handler, so the methods below raise them directly
		/// without null checks.
		/// </summary>
		public event Action<global::Grid> OnSelectField = x => { };
		public event Action<Vector2, Building> OnTap = (x, y) => { };
		public event Action<Building, float> OnHoldBuilding = (x, y) => { };
		public event Action<Building> OnSelectBuilding = (x) => { };
		public event Action<Building, Vector2> OnGrabBuilding = (x, y) => { };
		public event Action<Building> OnBallonMoveProcess = (x) => { };
		public event Action<FieldRange, Vector2> OnSelectRange = (x, y) => { };

		public event Action OnProcessObject = () => { };
		public event Action OnRelease = () => { };
		public event Action<Vector2> OnMove = x => { };
		public event Action<Vector2, float> OnProcessScroll = (p, t) => { };
		public event Action<Vector2> OnMoveHoldAttacker = x => { };
		public event Action<Vector2> OnReleaseAttacker = x => { };

		/// <summary>
		/// Viewport-space travel above which a touch stops counting as a tap or hold; on a
		/// 1000-pixel-wide screen, a 1-pixel horizontal move already reaches 0.001.
		/// </summary>
		[SerializeField]
		private float m_tapThreshould = 0.001f;

		/// <summary>
		/// Radius of the sphere cast whose hits Retrieve uses when expand is true, giving balloons
		/// and buttons a larger touch area than the plain ray.
		/// </summary>
		[SerializeField]
		private float m_tapRadius = 10.0f;

		/// <summary>
		/// Viewport travel allowed after a building selection before ProcessScroll clears it; 0.2
		/// is a fifth of the screen along one axis.
		/// </summary>
		private float m_unselectThreshold = 0.2f;

		/// <summary>
		/// Reset by StartHold and StartHoldAttacker; ProcessHold measures hold progress from these.
		/// </summary>
		private float m_holdStartTime;
		private int m_holdStartFrame;
		/// <summary>
		/// Last hold progress passed to HoldObject, clamped to 0..1; once it reaches 1, ProcessHold
		/// stops reporting progress.
		/// </summary>
		private float m_lastHoldValue;

		/// <summary>
		/// Seconds for hold progress to go from 0 to 1; with 0.3, a finger held still for 0.15 s
		/// gives progress 0.5.
		/// </summary>
		[SerializeField]
		private float m_holdTimeThreshold = 0.3f;
		public float holdTimeThreshold {
			get { return m_holdTimeThreshold; }
			set { m_holdTimeThreshold = value; }
		}

		/// <summary>
		/// Frames that must pass after a hold starts before any progress is reported.
		/// </summary>
		[SerializeField]
		private int m_holdFrameCount = 5;
		public int holdFrameCount {
			get { return m_holdFrameCount; }
			set { m_holdFrameCount = value; }
		}

		/// <summary>
		/// Edge-scroll speed in camera units per second, scaled by m_touchMoveCurve in TouchMove.
		/// </summary>
		[SerializeField]
		private float m_touchMoveSpeed = 110f;

		/// <summary>
		/// Maps how deep the finger is inside an edge band (0..1) to a speed factor.
		/// </summary>
		[SerializeField]
		private AnimationCurve m_touchMoveCurve;

		[SerializeField]
		private Status m_state = Status.NONE;
		public Status state { get { return m_state; } }
		
		private Vector2 m_lastPosition;
		public Vector2 lastPosition { get { return m_lastPosition; } }
		
		/// <summary>
		/// Viewport distance travelled during the current gesture; m_totalScrollAfterSelect counts
		/// only the travel since the last SelectBuilding.
		/// </summary>
		private float m_totalScroll;
		private float m_totalScrollAfterSelect;

		/// <summary>
		/// Both fingers' positions from the previous zoom frame, kept in world and in screen space.
		/// </summary>
		private Vector2 m_lastPosition1;
		private Vector2 m_lastPosition2;
		private Vector2 m_lastScreenPosition1;
		private Vector2 m_lastScreenPosition2;

		public bool enableBalloon { get; private set; }
		public bool enableSelect { get; private set; }
		public bool enableScroll { get; private set; }
		public bool enableZoom { get; private set; }
		public bool enableMove { get; private set; }

		public Building selectedBuilding { get; private set; }
		public Building lastSelectedBuilding { get; private set; }
		public Building holdingBuilding { get; set; }
		public object selectedObject { get; private set; }
		public global::Grid selectedField { get; private set; }

		public Building moveTarget { get; set; }
		public FieldRange moveRange { get; set; }

		Locker m_locker = new Locker();
		public Locker locker { get { return m_locker; } set { m_locker = value; } }

		/// <summary>
		/// True when a building or a field is selected; Update clears the selection when a UI click
		/// happens while this holds.
		/// </summary>
		public bool selected { get { return selectedBuilding != null || selectedField != null; } }

		public President.Touch[] lastTouches { get; private set; }
		public Vector3 lastTouchWorld { get; private set; }

		/// <summary>
		/// Sorted nearest-first by ResetRaycstHits, so FirstOrDefault on Retrieve results picks the
		/// closest object.
		/// </summary>
		private RaycastHit[] m_hits;
		private RaycastHit[] m_sphereHits;

		private GridCamera gridCamera;

		public TweeningContext<float> tween;

		/// <summary>
		/// Set while _stopZoom runs; clearing it from outside ends that coroutine's loop on its
		/// next check.
		/// </summary>
		public bool isZoomCoroutine = false;

		private void Awake() {
			gridCamera = GetComponent<GridCamera>();
		}

		protected void Start() {
			FramerateController.Instance.Register(this);
		}

		/// <summary>
		/// Update reads these flags: balloon enables the balloon and tap checks in NONE, selection
		/// enables hold progress and selecting on release, scroll decides whether a drifting hold
		/// becomes a scroll, zoom whether two fingers start zooming, and move whether moveTarget
		/// can be dragged.
		/// </summary>
		public void SetMode(bool balloon, bool selection, bool scroll, bool zoom, bool move) {
			enableBalloon = balloon;
			enableSelect = selection;
			enableScroll = scroll;
			enableZoom = zoom;
			enableMove = move;
		}

		/// <summary>
		/// Edge scrolling: for the finger and for moveTarget, measures how far each sits inside
		/// margin bands along the screen edges, scaled to -1..0 at the left and bottom and 0..1 at
		/// the right and top. With a 700-px-wide screen and small margins, the band is 100 px, so a
		/// finger at x = 25 gives (25 - 100) / 100 = -0.75. largeMargin selects wider bands.
		/// </summary>
		private void TouchMove(bool moveContinue, bool largeMargin) {
			Vector2 pos = gridCamera.WorldToScreen(lastTouchWorld);
			float horizontalMargin;
			float botttomMargin;
			float topMargin;
			if (largeMargin) {
				horizontalMargin = Screen.width / 5f;
				botttomMargin = Screen.height / 3f;
				topMargin = Screen.height / 5f;
			} else {
				horizontalMargin = Screen.width / 7f;
				botttomMargin = Screen.height / 5f;
				topMargin = Screen.height / 6f;
			}
			Vector2 dragDir = Vector2.zero;
			if (pos.x < horizontalMargin) {
				dragDir.x = (pos.x - horizontalMargin) / horizontalMargin;
			} else if (pos.x > Screen.width - horizontalMargin) {
				dragDir.x = (pos.x - Screen.width + horizontalMargin) / horizontalMargin;
			}
			if (pos.y < botttomMargin) {
				dragDir.y = (pos.y - botttomMargin) / botttomMargin;
			} else if (pos.y > Screen.height - topMargin) {
				dragDir.y = (pos.y - Screen.height + topMargin) / topMargin;
			}
			Vector2 targetDir = Vector2.zero;
			if (moveTarget != null) {
				var targetPos = gridCamera.WorldToScreen(GridFacade.GridToWorld(moveTarget.pos));
				if (targetPos.x < horizontalMargin) {
					targetDir.x = (targetPos.x - horizontalMargin) / horizontalMargin;
				} else if (targetPos.x > Screen.width - horizontalMargin) {
					targetDir.x = (targetPos.x - Screen.width + horizontalMargin) / horizontalMargin;
				}
				if (targetPos.y < botttomMargin) {
					targetDir.y = (targetPos.y - botttomMargin) / botttomMargin;
				} else if (targetPos.y > Screen.height - topMargin) {
					targetDir.y = (targetPos.y - Screen.height + topMargin) / topMargin;
				}
			}
			Vector2 direction = Vector2.zero;
			// Per axis: if the finger and the target push opposite ways, the axis stays still. If
			// the finger is in a band only on the other axis, this axis follows the target.
			// Otherwise it follows the finger, so the camera never moves unless the finger is in
			// some band.
			if (dragDir.x > 0 && targetDir.x < 0 || dragDir.x < 0 && targetDir.x > 0) {
				direction.x = 0;
			} else if (dragDir.x == 0 && dragDir != Vector2.zero) {
				direction.x = targetDir.x;
			} else {
				direction.x = dragDir.x;
			}
			if (dragDir.y > 0 && targetDir.y < 0 || dragDir.y < 0 && targetDir.y > 0) {
				direction.y = 0;
			} else if (dragDir.y == 0 && dragDir != Vector2.zero) {
				direction.y = targetDir.y;
			} else {
				direction.y = dragDir.y;
			}
			// The curve is applied to the magnitude and the sign is kept; scaling by deltaTime
			// makes speed frame-rate independent, e.g. 110 at 60 fps moves about 1.83 units per
			// frame times the curve value.
			if (direction != Vector2.zero) {
				direction.x = Mathf.Sign(direction.x) * m_touchMoveCurve.Evaluate(Mathf.Abs(direction.x));
				direction.y = Mathf.Sign(direction.y) * m_touchMoveCurve.Evaluate(Mathf.Abs(direction.y));
				float distance = Time.deltaTime * m_touchMoveSpeed;
				gridCamera.MoveDirection(direction * distance);
			}
		}

		/// <summary>
		/// Order matters: feature gate, then clearing the selection after a UI click, then the lock
		/// and UI check, then refreshing the raycasts, then state dispatch.
		/// </summary>
		public void Update() {
			
			if (!GridFacade.Instance.features[FeatureType.GRID_INPUT].isAvailable) {
				return;
			}

			if (PanelBase.isUiClicked && selected) {
				this.Unselect();
			}
			
			// HOLDING_ATTACKER is exempt so an attacker drag can continue and be released even
			// while locked or while the UI is processing input.
			if (locker.isLocked || PanelBase.isUiProcessed) {
				if (m_state != Status.HOLDING_ATTACKER) {
					if (!PanelBase.isMobMessageButton) {
						global::Singleton<MobController>.Instance.CloseMobMessage();
					}
					this.StopAll();
					return;
				}
			}

			// With no touches, lastTouches, lastTouchWorld and the raycast hits keep the previous
			// frame's values; the Stop methods rely on this to act on what was under the finger
			// when it lifted.
			var touches = InputManager.touches;
			if (touches.Length > 0) {
				lastTouches = touches;
				lastTouchWorld = gridCamera.ScreenToWorld(touches[0].position);
				
				if (!PanelBase.isMobMessageButton) {
					global::Singleton<MobController>.Instance.CloseMobMessage();
				}
				ResetRaycstHits(touches[0].position);
			}
			
			if (m_state == Status.BALLOON) {
				if (touches.Length == 1) {
					ProcessBalloon();
				} else {
					StopAll();
				}
			} else if (m_state == Status.ZOOMING) {
				if (touches.Length == 2) {
					// Pinch
					ProcessZoom();
				} else {
					StopZoom();
				}
			} else if (m_state == Status.HOLDING) {
				if (touches.Length == 1) {
					var TouchInfo = touches[0];
					// The finger lifting still reports one touch on that frame, so the hold ends
					// here rather than in the fallback branch.
					if (TouchInfo.phase == TouchPhase.Ended || TouchInfo.phase == TouchPhase.Canceled) {
						StopHold();
					} else {
						ProcessHold();
					}
				} else if (touches.Length == 2 ) {
					// あたふたしてる
					UnholdBuilding();
					// Dropping back to NONE with two fingers down lets the next frame start
					// zooming if zoom is enabled.
					m_totalScroll = 0.0f;
					m_state = Status.NONE;
				} else {
					StopHold();
				}
			} else if (m_state == Status.SCROLLING) {
				if (touches.Length == 1) {
					ProcessScroll();
				} else if (touches.Length == 2 && enableZoom) {
					StartZoom();
				} else {
					StopScroll();
				}
			} else if (m_state == Status.MOVING) {
				if (touches.Length == 1) {
					ProcessMove();
				} else {
					StopMove();
				}
			} else if (m_state == Status.TAP) {
				if (touches.Length == 1) {
					ProcessTap();
				} else {
					StopTap();
				}
			} else if (m_state == Status.HOLDING_ATTACKER) {
				if (touches.Length == 1) {
					ProcessHoldAttacker();
				} else {
					ReleaseAttacker();
				}
			} else if (m_state == Status.NONE) {
				if (touches.Length == 1) {

					// When collection input is unavailable, every single touch becomes a hold,
					// skipping balloons, moves and ranges.
					if (!GridFacade.Instance.features[FeatureType.COLLECT_INPUT].isAvailable) {
						StartHold();
						return;
					}
					
					if (enableBalloon) {
						// Sphere-cast hits widen the touch area for balloons; coin and item icons
						// start swipe collection, and any other button starts a tap, preferring
						// one named TopButton, else the nearest.
						List<Button> balloons = Retrieve<Button>(null, true).ToList();

						//アイコン全ての釣鐘判定
						Button icon = balloons.FirstOrDefault(
							b => b.gameObject.name == "CoinIcon" ||
							b.gameObject.name == "ItemIcon");
						if (icon != null) {
							Unselect();
							StartBalloon(icon);
							return;
						}

						Button topButton = balloons.FirstOrDefault(b => b.gameObject.name == "TopButton");
						//アイコン以外の釣鐘判定
						Button other = topButton ?? balloons.FirstOrDefault();
						if (other) {
							StartTap(other);
							return;
						}
					}

					// MOVE ON screen
					if (enableMove && moveTarget) {
						// Only touchable hits belonging to moveTarget count; touching it swallows
						// the touch even when DRAG_BUILDING is unavailable and no drag starts.
						Building building_ = Retrieve<Building>(moveTarget).FirstOrDefault(b => b.isTouchable);
						if (building_) {
							if (GridFacade.Instance.features[FeatureType.DRAG_BUILDING].isAvailable) {
								StartMove(building_);
							}
							return;
						}
					}

					Building building;
					// A range whose model has no placed building starts a range drag in MOVING
					// state; a range belonging to a building falls through to the checks below.
					var range = Retrieve<FieldRange>().FirstOrDefault();
					if (range) {
						building = GridFacade.Instance.buildings.FirstOrDefault(x => x.model == range.model);
						if (!building) {
							StartRange(range, touches[0].position);
							return;
						}
					}
					if (enableBalloon) {
						Building balloon = Retrieve<Building>().FirstOrDefault(b => b.isTouchable);
						if (balloon && balloon.buildingModel != null) {
							
							// The player's visitor is sent to rescue a building with a happening,
							// or walks to the building unless it already targets it.
							var myVisitor = Session.current.myVisitor;
							if (myVisitor != null) { 
								if (balloon.buildingModel.hasHappening) {
									myVisitor.RescuePanic(balloon.buildingModel);
								} else if (myVisitor.targetBuildingModel == null || myVisitor.targetBuildingModel.buildingId != balloon.buildingModel.buildingId) {
									Core.SocialMoveVisitorExtensions.MoveVisitorTo(Session.current.user, Session.current.user.id, balloon.buildingModel);
								}
							}

							if (balloon.buildingModel == null) {
								var temporaryModel = balloon.model as TemporaryBuildingModel;
								if (temporaryModel == null || !temporaryModel.canInput) {
									return;
								}
							} else if (Core.LockExtensions.IsLocked(balloon.buildingModel)) {
								Unselect();
								return;
							} else {
								// Product balloons collect only when the user's items can take
								// them all; otherwise the touch becomes a hold, so the building
								// can still be selected.
								if (balloon.hasProductBalloon) {
									// 入る隙間が残ってる時だけ釣鐘が起動
									var items = balloon.buildingModel.GetCollectableItems();
									if (Session.current.user.items.Addable(items)) {
										Unselect();
										StartBalloon(balloon.GetBalloon());
										return;
									}
									StartHold();
									return;
								}
								if (balloon.hasBalloon) {
									StartTap(balloon.GetBalloon());
									return;
								}
							}
						}
					}
					StartHold();
				} else if (touches.Length == 2 && enableZoom) {
					StartZoom();
				}
			}
		}

		/// <summary>
		/// Screen position is converted to viewport coordinates for the ray; both hit arrays are
		/// sorted by distance because RaycastAll and SphereCastAll do not return hits in a
		/// guaranteed order.
		/// </summary>
		private void ResetRaycstHits(Vector3 pos) {
			var viewportPos = new Vector2(pos.x / Screen.width, pos.y / Screen.height);
			m_hits = Physics.RaycastAll(gridCamera.camera.ViewportPointToRay(viewportPos), float.PositiveInfinity, SingletonBehaviour<LayerManager>.Instance.mask);
			m_sphereHits = Physics.SphereCastAll(gridCamera.camera.ViewportPointToRay(viewportPos), m_tapRadius, float.PositiveInfinity, SingletonBehaviour<LayerManager>.Instance.mask);
			Array.Sort(m_hits, (x, y) => x.distance.CompareTo(y.distance));
			Array.Sort(m_sphereHits, (x, y) => x.distance.CompareTo(y.distance));
		}

		/// <summary>
		/// Lazily yields the component T found on or above each hit collider, nearest first,
		/// skipping colliders whose ICollisionIgnorer asks to be ignored. Given a target, it only
		/// yields hits under that same component. An object with several colliders hit can be
		/// yielded more than once.
		/// </summary>
		private IEnumerable<T> Retrieve<T>(T target = null, bool expand = false) where T : Component {
			var raycast = expand ? m_sphereHits : m_hits;
			foreach (var hit in raycast) {
				// 建物や風船を衝突判定から外す
				var points = hit.collider.gameObject.GetComponents(typeof(ICollisionIgnorer));
				if (points.Cast<ICollisionIgnorer>().Any(x => x.shouldIgnore)) {
					continue;
				}
				if (target == null || hit.collider.gameObject.GetComponentInParent<T>() == target) {
					var output = hit.collider.gameObject.GetComponentInParent<T>();
					if (output != null) {
						yield return output;
					}
				}
			}
		}

		/// <summary>
		/// Per hit, Mob wins over Visitor, which wins over Building; only buildings are filtered by
		/// ICollisionIgnorer, checked on the building's own object.
		/// </summary>
		private IEnumerable<ITapHandler> RetrieveObjects(bool expand) {
			var raycast = expand ? m_sphereHits : m_hits;
			foreach (var hit in raycast) { 
				
				var mob = hit.collider.gameObject.GetComponentInParent<Mob>();
				if (mob != null) {
					yield return mob;
					continue;
				}
				
				var visitor = hit.collider.gameObject.GetComponentInParent<Visitor>();
				if (visitor != null) {
					yield return visitor;
					continue;
				}

				// 建物や風船を衝突判定から外す
				var building = hit.collider.gameObject.GetComponentInParent<Building>();
				if (building != null) {
					if (building.GetComponents(typeof(ICollisionIgnorer)).Cast<ICollisionIgnorer>().Any(x => x.shouldIgnore)) {
						continue;
					}
					yield return building;
				}
			}
		}

		private Vector2 ToWorld(Vector2 pos) {
			return gridCamera.ScreenToWorld(pos);
		}

		/// <summary>
		/// Each axis is normalised by its own screen size, so on 1920x1080, a 192-px horizontal
		/// move gives 0.1 and a 108-px vertical move also gives 0.1.
		/// </summary>
		private float ToViewportDistance(Vector2 pos, Vector2 pos2) {
			Vector2 first = new Vector2(pos.x / Screen.width, pos.y / Screen.height);
			Vector2 second = new Vector2(pos2.x / Screen.width, pos2.y / Screen.height);
			return (first - second).magnitude;
		}

		// 風船
		private void StartBalloon(Button button) {
			m_state = Status.BALLOON;
			this.OnProcessObject();
			if (button) {
				button.OnClick(gameObject);
			}
		}

		/// <summary>
		/// Each frame, clicks any coin or item icon or product balloon under the finger, so one
		/// swipe collects several; listeners receive the building under the finger, or null, and
		/// the camera edge-scrolls.
		/// </summary>
		private void ProcessBalloon() {
			var balloon = Retrieve<Button>(null, true).FirstOrDefault();
			var building = Retrieve<Building>().FirstOrDefault();
			if (balloon && (balloon.gameObject.name == "CoinIcon" || balloon.gameObject.name == "ItemIcon")) {
				this.OnBallonMoveProcess(building);
				this.OnProcessObject();
				balloon.OnClick(gameObject);
			} else if (building && building.hasProductBalloon) {
				this.OnBallonMoveProcess(building);
				this.OnProcessObject();
				building.GetBalloon().OnClick(gameObject);
			} else {
				this.OnBallonMoveProcess(null);
			}
			TouchMove(false, false);
		}

		// タップ
		private void StartTap(object sel) {
			Unselect();
			selectedObject = sel;
			var button = sel as Button;
			if (button != null) {
				button.OnPressed(Vector2.zero);
			}
			m_state = Status.TAP;
			m_totalScroll = 0f;
			var touches = InputManager.touches;
			if (touches.Length == 0) {
				return;
			}
			m_lastPosition = touches[0].position;
		}

		/// <summary>
		/// Once the drift exceeds the tap threshold, the tap becomes a scroll and the button is
		/// released without a click; camera reverb stays off until StopAll turns it back on.
		/// </summary>
		private void ProcessTap() {
			var touches = InputManager.touches;
			if (touches.Length == 0) {
				return;
			}
			Vector2 position = touches[0].position;
			m_totalScroll += ToViewportDistance(m_lastPosition, position);
			m_lastPosition = touches[0].position;

			if (m_totalScroll > m_tapThreshould) {
				m_state = Status.SCROLLING;
				gridCamera.enableReverb = false;
				var button = selectedObject as Button;
				if (button != null) {
					button.OnRelease(Vector2.zero);
				}
				selectedObject = null;
			}
		}

		/// <summary>
		/// The finger lifted without drifting: the button is released and clicked, or the selected
		/// Mob or Visitor is tapped.
		/// </summary>
		private void StopTap() {
			var button = selectedObject as Button;
			if (button != null) {
				button.OnRelease(Vector2.zero);
			}
			this.OnProcessObject();
			if (button != null) {
				button.OnClick(gameObject);
			}

			var mob = selectedObject as Mob;
			if (mob != null) {
				mob.OnTap();
			} else {
				var visitor = selectedObject as Visitor;
				if (visitor != null && visitor.OnTap != null) {
					visitor.OnTap();
				}
			}
			selectedObject = null;
			m_state = Status.NONE;
		}

		/// <summary>
		/// Stores both fingers in world space for panning and in screen space for measuring their
		/// spread.
		/// </summary>
		private void StartZoom() {
			var touches = InputManager.touches;
			if (touches.Length == 0) {
				return;
			}
			m_state = Status.ZOOMING;
			m_lastPosition1 = ToWorld(touches[0].position);
			m_lastPosition2 = ToWorld(touches[1].position);
			m_lastScreenPosition1 = touches[0].position;
			m_lastScreenPosition2 = touches[1].position;
		}

		/// <summary>
		/// Both distances are converted with the current camera, so the spread change is not skewed
		/// by last frame's zoom. Scroll is minus the change over 3: fingers spreading by 30 world
		/// units give -10. The camera then pans by the average world displacement of the two
		/// fingers, which also clears the selection.
		/// </summary>
		private void ProcessZoom() {
			var touches = InputManager.touches;
			if (touches.Length == 0) {
				return;
			}

			float distance = (ToWorld(touches[0].position) - ToWorld(touches[1].position)).magnitude;
			float lastDistance = (ToWorld(m_lastScreenPosition1) - ToWorld(m_lastScreenPosition2)).magnitude;

			// scroll調整は-150～150くらいでやりたい(sensitive3なら-150/3=-50)
			var scroll = -(distance - lastDistance) / 3f;
			m_totalScroll += Mathf.Abs(scroll);

			if (GridFacade.Instance.features[FeatureType.MOVE_CAMERA].isAvailable) {
				gridCamera.Zoom(scroll);
			}

			if (GridFacade.Instance.features[FeatureType.MOVE_CAMERA].isAvailable) {
				this.Unselect();
				Vector2 delta1 = -(ToWorld(touches[0].position) - m_lastPosition1) * 0.5f;
				Vector2 delta2 = -(ToWorld(touches[1].position) - m_lastPosition2) * 0.5f;
				gridCamera.Move(delta1 + delta2);
			}
			// Refreshed after the zoom and pan, so next frame's deltas are measured against the
			// moved camera.
			m_lastPosition1 = ToWorld(touches[0].position);
			m_lastPosition2 = ToWorld(touches[1].position);
			m_lastScreenPosition1 = touches[0].position;
			m_lastScreenPosition2 = touches[1].position;
		}

		/// <summary>
		/// If one finger remains, scrolling continues from it; the coroutine then eases the zoom
		/// back within the pinch limits.
		/// </summary>
		private void StopZoom() {
			StopAll();
			var touches = InputManager.touches;
			if (touches.Length == 0) {
				return;
			}
			if (touches.Length == 1) {
				m_state = Status.SCROLLING;
				gridCamera.enableReverb = false;
				m_lastPosition = touches[0].position;
			}

			m_totalScroll = 0.0f;
			StartCoroutine("_stopZoom");
		}

		/// <summary>
		/// Each frame, zooms 8% of the overshoot back toward the nearest pinch limit: 10 units past
		/// pinchMax gives -0.8, then 9.2 gives -0.736, and so on. It ends once a step is under 0.08
		/// (overshoot below 1), at once if already within limits, or when zooming restarts.
		/// </summary>
		protected IEnumerator _stopZoom() {
			isZoomCoroutine = true;

			const float ZOOM_POWER = 0.08f;

			while (this.m_state != Status.ZOOMING && this.isZoomCoroutine) {
				float lerpScroll = 0;

				if (gridCamera.zoomValue > gridCamera.pinchMax) {
					lerpScroll = Mathf.Abs(gridCamera.pinchMax - gridCamera.zoomValue) * ZOOM_POWER * -1;
					gridCamera.Zoom(lerpScroll);
				} else if (gridCamera.zoomValue < gridCamera.PinchMin) {
					lerpScroll = Mathf.Abs(gridCamera.PinchMin - gridCamera.zoomValue) * ZOOM_POWER;
					gridCamera.Zoom(lerpScroll);
				}

				//値の差が一定以下になった時点で処理終了 かつブレーキ
				if (Mathf.Abs(lerpScroll) < ZOOM_POWER) {
					this.isZoomCoroutine = false;
					break;
				}
				yield return 0;
			}
			isZoomCoroutine = false;
		}

		private void StartHold() {
			var touches = InputManager.touches;
			if (touches.Length == 0) {
				return;
			}
			// m_totalScroll is not reset here; the gestures that end in NONE reset it on their way
			// out.
			m_lastPosition = touches[0].position;
			m_state = Status.HOLDING;
			m_holdStartTime = Time.time;
			m_holdStartFrame = Time.frameCount;
			m_lastHoldValue = 0f;
		}

		/// <summary>
		/// While travel stays within the tap threshold and selection is enabled, progress is
		/// elapsed time over holdTimeThreshold, reported from holdFrameCount frames on until it
		/// reaches 1, and the camera follows the small drift. Beyond the threshold, the hold
		/// becomes a scroll, or returns to NONE if scrolling is disabled.
		/// </summary>
		private void ProcessHold() {
			var touches = InputManager.touches;
			if (touches.Length == 0) {
				return;
			}
			m_totalScroll += ToViewportDistance(m_lastPosition, touches[0].position);
			if (m_totalScroll <= m_tapThreshould && enableSelect) {
				float timeTotal = Time.time - m_holdStartTime;
				int framesTotal = Time.frameCount - m_holdStartFrame;
				if (framesTotal >= holdFrameCount && m_lastHoldValue < 1 && GridFacade.Instance.features[FeatureType.MOVE_BUILDING].isAvailable) {
					m_lastHoldValue = Mathf.Clamp(timeTotal / holdTimeThreshold, 0f, 1f);
					HoldObject(m_lastHoldValue);
				}
				if (GridFacade.Instance.features[FeatureType.MOVE_CAMERA].isAvailable) {
					gridCamera.Move(-(ToWorld(touches[0].position) - ToWorld(m_lastPosition)));
				}
			} else {
				if (enableScroll) {
					UnholdBuilding();
					m_state = Status.SCROLLING;
					gridCamera.enableReverb = false;
				} else {
					UnholdBuilding();
					m_state = Status.NONE;
				}
			}
			m_lastPosition = touches[0].position;
		}

		/// <summary>
		/// A release that stayed within the tap threshold selects whatever was under the last
		/// finger position.
		/// </summary>
		private void StopHold() {
			UnholdBuilding();
			m_state = Status.NONE;
			if (m_totalScroll <= m_tapThreshould && enableSelect) {
				SelectObject(m_lastPosition);
			}
			m_totalScroll = 0f;
		}

		/// <summary>
		/// Unselect fires only on the frame where travel since the last selection first crosses
		/// m_unselectThreshold; the camera moves opposite the finger so the touched world point
		/// stays under it.
		/// </summary>
		private void ProcessScroll() {
			var touches = InputManager.touches;
			if (touches.Length == 0) {
				return;
			}
			Vector2 position = touches[0].position;
			var delta = ToViewportDistance(m_lastPosition, position);

			if (GridFacade.Instance.features[FeatureType.MOVE_CAMERA].isAvailable) {
				if (m_totalScrollAfterSelect < m_unselectThreshold && m_totalScrollAfterSelect + delta >= m_unselectThreshold) {
					Unselect();
				}
				gridCamera.Move(-(ToWorld(position) - ToWorld(m_lastPosition)));
			}
			m_totalScrollAfterSelect += delta;
			m_totalScroll += delta;
			m_lastPosition = position;
			
			OnProcessScroll(position, m_totalScroll);
		}

		private void StopScroll() {
			StopAll();
			m_totalScroll = 0f;
		}

		/// <summary>
		/// Listeners receive the grabbed building and the screen position of the touch.
		/// </summary>
		public void StartMove(Building building) {
			var touches = InputManager.touches;
			if (touches.Length == 0) {
				return;
			}
			m_state = Status.MOVING;
			OnGrabBuilding(building, touches[0].position);
			m_lastPosition = touches[0].position;
		}

		/// <summary>
		/// Listeners receive the finger's world-space delta to move the dragged object, and edge
		/// scrolling lets a drag continue past the visible area.
		/// </summary>
		private void ProcessMove() {
			var touches = InputManager.touches;
			if (touches.Length == 0) {
				return;
			}
			Vector2 position = touches[0].position;
			OnMove(ToWorld(position) - ToWorld(m_lastPosition));
			m_totalScroll += ToViewportDistance(m_lastPosition, position);
			m_lastPosition = position;
			TouchMove(true, false);
		}

		/// <summary>
		/// A drag that barely moved is treated as a tap and selects under the finger.
		/// </summary>
		private void StopMove() {
			UnholdBuilding();
			if (m_totalScroll <= m_tapThreshould && enableSelect) {
				SelectObject(m_lastPosition);
			}
			OnRelease();
			StopAll();
			m_totalScroll = 0f;
		}

		/// <summary>
		/// Listeners receive the building and the hold progress from 0 to 1.
		/// </summary>
		public void HoldBuilding(Building building, float value) {
			var features = GridFacade.Instance.features;
			if (!features[FeatureType.SELECT_BUILDING].isAvailable) {
				return;
			}
			holdingBuilding = building;
			OnHoldBuilding(building, value);
		}

		/// <summary>
		/// The null event fires only if something was held, so repeated calls notify once.
		/// </summary>
		public void UnholdBuilding() {
			if (holdingBuilding != null) {
				OnHoldBuilding(null, 0f);
			}
			holdingBuilding = null;
		}

		/// <summary>
		/// Selects only when the main state machine is in its in-game state.
		/// </summary>
		public void SelectSafeBuilding(Building building) {
			var main = Core.StateMachineExtensions.GetCurrentState<Main>(Main.Instance);
			if (main is MainStates.InGameState) {
				SelectBuilding(building);
			}
		}

		public void SelectBuilding(Building building) {
			SelectBuilding(building, false);
		}

		/// <summary>
		/// When SELECT_BUILDING is unavailable, only a building whose definition id equals
		/// features.param may be selected, unless force is set; null uses id 0. The user model
		/// event lets its listeners refresh after the change.
		/// </summary>
		public void SelectBuilding(Building building, bool force) {
			var id = building != null ? building.model.def.id : 0;
			var features = GridFacade.Instance.features;
			if (!force && !features[FeatureType.SELECT_BUILDING].isAvailable && id != features.param) {
				return;
			}
			UnselectField();
			selectedBuilding = building;
			lastSelectedBuilding = building;
			OnSelectBuilding(building);
			m_totalScrollAfterSelect = 0f;

			GridFacade.Instance.session.self.Emit (UserModel.EventType.ALL, null);
		}

		public void UnselectBuilding() {
			UnselectBuilding(false);
		}

		/// <summary>
		/// Without force, the UNSELECT_BUILDING flag can keep the current building selected.
		/// </summary>
		public void UnselectBuilding(bool force) {
			if (!force && !GridFacade.Instance.features[FeatureType.UNSELECT_BUILDING].isAvailable) {
				return;
			}
			if (selectedBuilding != null) {
				OnSelectBuilding(null);
			}
			selectedBuilding = null;
		}

		/// <summary>
		/// UnselectBuilding respects UNSELECT_BUILDING, so a building can stay selected alongside
		/// the new field.
		/// </summary>
		public void SelectField(global::Grid field) {
			UnselectBuilding();
			selectedField = field;

			OnSelectField(field);
		}

		public void UnselectField() {
			if (selectedField != null) {
				OnSelectField(null);
			}
			selectedField = null;
		}

		/// <summary>
		/// All three fields are cleared even when UNSELECT_BUILDING is unavailable; only the
		/// building event is skipped then.
		/// </summary>
		public void Unselect() {
			if (holdingBuilding != null) {
				OnHoldBuilding(null, 0f);
			}
			if (selectedField != null) {
				OnSelectField(null);
			}
			if (selectedBuilding != null && GridFacade.Instance.features[FeatureType.UNSELECT_BUILDING].isAvailable) {
				OnSelectBuilding(null);
			}

			holdingBuilding = null;
			selectedField = null;
			selectedBuilding = null;
		}

		/// <summary>
		/// Keeps the currently held building while it is still movable, else takes the nearest
		/// movable building under the finger.
		/// </summary>
		private void HoldObject(float value) {
			if (holdingBuilding != null) {
				if (holdingBuilding.isMoveable || holdingBuilding.pretendMoveable) {
					HoldBuilding(holdingBuilding, value);
					return;
				}
			}

			var hitted = Retrieve<Building>().FirstOrDefault(b => b.isMoveable || b.pretendMoveable);
			if (hitted != null) {
				HoldBuilding(hitted, value);
			}
		}

		/// <summary>
		/// A Mob starts a tap without returning, so a Visitor or Building later in the hits can
		/// still be handled. A Visitor or Building ends the search. Otherwise the touched grid cell
		/// is selected, rounded to the nearest cell: (3.6, -1.2) becomes (4, -1).
		/// </summary>
		private void SelectObject(Vector2 screenPos) {
			foreach (var obj in RetrieveObjects(false)) {
				if (!obj.RespondTo()) {
					continue;
				}
				if (obj is Mob) {
					if (GridFacade.Instance.features[FeatureType.COLLECT_INPUT].isAvailable) {
						StartTap(obj);
					}
				} else if (obj is Visitor) {
					if (GridFacade.Instance.features[FeatureType.COLLECT_INPUT].isAvailable) {
						StartTap(obj);
						return;
					}
				} else if (obj is Building) {
					SelectBuilding(obj as Building);
					Core.SafeInvokeExtensions.SafeInvoke(OnTap, screenPos, obj as Building);
					return;
				}
			}
			if (GridFacade.Instance.features[FeatureType.SELECT_FIELD].isAvailable) {
				Vector3 pos = gridCamera.ScreenToWorld(screenPos);
				pos = GridFacade.WorldToGrid(pos);
				pos.x = Mathf.Round(pos.x);
				pos.y = Mathf.Round(pos.y);
				SelectField(new global::Grid((int)pos.x, (int)pos.y));
				Core.SafeInvokeExtensions.SafeInvoke(OnTap, screenPos, (Building)null);
			}
		}

		/// <summary>
		/// Range drags reuse MOVING, so ProcessMove and StopMove drive them like building drags.
		/// </summary>
		private void StartRange(FieldRange range, Vector2 pos) {
			m_state = Status.MOVING;
			OnSelectRange(range, pos);
			m_lastPosition = pos;
		}

		/// <summary>
		/// Called from outside Update; Update keeps running this state even while input is locked.
		/// </summary>
		public void StartHoldAttacker() {
			var touches = InputManager.touches;
			if (touches.Length == 0) {
				return;
			}
			m_holdStartTime = Time.time;
			m_holdStartFrame = Time.frameCount;
			m_lastHoldValue = 0f;
			m_lastPosition = touches[0].position;
			m_state = Status.HOLDING_ATTACKER;
		}

		/// <summary>
		/// Listeners receive the fractional grid position under the finger each frame.
		/// </summary>
		private void ProcessHoldAttacker() {
			var touches = InputManager.touches;
			if (touches.Length == 0) {
				return;
			}
			Vector3 grid = GridFacade.WorldToGrid(ToWorld(touches[0].position));
			Core.SafeInvokeExtensions.SafeInvoke(OnMoveHoldAttacker, (Vector2)grid);
			TouchMove(true, false);
			m_lastPosition = touches[0].position;
		}

		/// <summary>
		/// Uses the last position seen while the finger was down, since no touch remains on
		/// release.
		/// </summary>
		private void ReleaseAttacker() {
			Vector3 attackPos = GridFacade.WorldToGrid(ToWorld(m_lastPosition));
			Core.SafeInvokeExtensions.SafeInvoke(OnReleaseAttacker, (Vector2)attackPos);
			m_state = Status.NONE;
			m_totalScroll = 0f;
		}

		/// <summary>
		/// Turns camera reverb back on after scrolling disabled it; m_totalScroll is left for
		/// callers to reset.
		/// </summary>
		private void StopAll() {
			m_state = Status.NONE;
			gridCamera.enableReverb = true;
		}

		/// <summary>
		/// Requests input-handling frame rate while any finger is down, otherwise allows sleep.
		/// </summary>
		FramerateController.State IFramerateRequester.GetRate() {
			if (InputManager.touches.Length > 0) {
				return FramerateController.State.HANDLING_USER_INPUT;
			}
			return FramerateController.State.SLEEP;
		}

		Locker ILockable.locker { get { return locker; } }

		/// <summary>
		/// MOVING covers both building drags and range drags.
		/// </summary>
		public enum Status {
			NONE, BALLOON, HOLDING, SCROLLING, ZOOMING, MOVING, TAP, HOLDING_ATTACKER
		}
	}
}
