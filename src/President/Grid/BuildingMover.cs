/*
 * Runs the move mode for one placed building. A temporary copy is dragged or tapped around the
 * grid while the real building stays hidden, and on confirm the facade applies the new position
 * and charges a distance-based price. Initialize(Building, bool) builds the temporary model and
 * any promotion materials, and the parameterless Initialize sets up arrows, colliders and sound.
 * Input events (OnGrab, LateUpdate, OnRelease, OnSelectField) update m_model, and UpdatePosition
 * shifts every material by the same delta. LeaveImpl unhooks all input and restores the real
 * building.
 */
namespace President.Grid
{
	using UnityEngine;
	using System.Collections.Generic;
	using System.Linq;
	using Core;
	using President.App;
	using President.Models;
	using President.Tweening;
	using President.Views;
	using President.Tutorial;
	using President.Grid.BuildingHandlers;
	
	public class BuildingMover
		: BuildingManipulator
	{
		/// <summary>
		/// True only while a grab that began on the temporary building is held; LateUpdate follows
		/// the finger only in that state.
		/// </summary>
		protected bool m_grabbing = false;
		protected Building m_building;
		/// <summary>
		/// World-space offset from the touch point to the building origin, with z zeroed, so the
		/// building keeps its grab point instead of jumping under the finger.
		/// </summary>
		protected Vector3 m_grabOffset;
		/// <summary>
		/// Last applied position; (-1, -1) is a sentinel meaning nothing applied yet, so the first
		/// UpdatePosition moves no materials.
		/// </summary>
		protected Vector2 m_lastPos;
		/// <summary>
		/// Buildings consumed by a pending promotion; they move, rotate and are validated together
		/// with the main building.
		/// </summary>
		List<BuildingMaterial> m_materials = new List<BuildingMaterial>();
		/// <summary>
		/// Frame in which Initialize ran; OnSelectField ignores a tap in that same frame.
		/// </summary>
		int m_initFrame = 0;
		/// <summary>
		/// Tap-to-move is on when the mode opened without a drag, and turns on after the first
		/// release.
		/// </summary>
		protected bool m_enableTapMove = false;

		public BuildingMover()
		{ }

		public override void LockEvent()
		{
			LockExtensions.Lock(SingletonBehaviour<Main>.Instance.eventQueue);
		}
		
		public override void UnlockEvent()
		{
			LockExtensions.Unlock(SingletonBehaviour<Main>.Instance.eventQueue);
		}
		
		protected override CheckPlacableResult isPlacable {
			get {
				// Checks placement over the union of all target areas from GenerateUpdate,
				// together with the source models of the main building and its materials.
				// GenerateUpdate is enumerated once per argument.
				return facade.IsPlacable(
					RectArea.Combine(
						GenerateUpdate().Select(x => Core.BuildingGeometryExtensions.GetArea(x.second)))
						, GenerateUpdate().Select(x => x.first).Cast<IBuildingModel>()
					, false, false, false
				);
			}
		}
		
		public void Initialize(Building building, bool isDrag)
		{
			//もしビルの生成予約をキャンセルしようとしていたら
			if(building.buildingModel.toBePromotedAsMaterial) {
				// A building that is a promotion material is swapped for the building of its base
				// promotion model, so the move works on that building instead.
				building = facade.Retrieve(building.buildingModel.basePromotionModel);
			}
			
			m_building = building;
			m_building.Hide();
			m_building.BackBuildingViewController.isForcedAlpha = true;
			// The temporary model is matched to the real rotation and position before the price is
			// taken, so movingPrice starts at distance 0.
			Initialize(((BuildingModel)building.model).buildingParam);

			if(building.buildingModel.rotation) {
				m_model.Rotate();
			}

			m_model.pos		 = building.model.pos;
			m_model.movingCost = movingPrice;
			m_initFrame		= Time.frameCount;
			if(building.buildingModel.toBePromoted) {
				// Materials are collected only for a building waiting to be promoted.
				foreach(var material in building.buildingModel.promotion.GetMaterials(Session.current.user.buildings)) {
					m_materials.Add(new BuildingMaterial(facade, material));
				}
			}
			ForEachBuilding(x=> {
				x.animationPlayer.PlayLiftUpAnimation();
			});

			// On a drag start, gridInput takes the temporary building as the moving object at
			// once.
			if(isDrag) {
				GameUI.Instance.ProcessClear();
				gridInput.holdingBuilding = null;
				gridInput.StartMove(m_temporaryBuilding);
			}

			m_enableTapMove = !isDrag;

			// 実際の移動処理
			Initialize();
		}
		
		protected void Initialize()
		{
			// 初期値で移動しないように
			m_lastPos = new Vector2(-1f, -1f);

			// A touch on the held building drags it (GridInput's move target, cleared in LeaveImpl).
			gridInput.moveTarget = m_temporaryBuilding;

			ShowUI();

			UpdateState();
			
			// 矢印の表示
			m_temporaryBuilding.GetComponent<MoveArrowViewController>().Show();

			// Scales the collider by 1 + 1/longer side: a 1x1 building gets 2, a 2x3 gets 1.333,
			// so small buildings get a relatively larger touch area.
			m_temporaryBuilding.sprite.SetColliderScale(Vector3.one * (1f + (1f / Mathf.Max(m_model.shape.x, m_model.shape.y))));
			SetColliderPosition();

			Singleton<MobController>.Instance.HideAllMob();

			Singleton<SoundManager>.Instance.PlaySE("049_e_build_lift");

			// With m_lastPos at the sentinel, this only records the start position.
			UpdatePosition();
		}

		protected override void SetupInputMode()
		{
			gridInput.SetMode(true, true, true, true, true);
			FilterExtensions.SetFilter(SingletonBehaviour<GUIEventQueue>.Instance, movingPermissionLevel, "default");
			// Each handler added here must be removed in LeaveImpl.
			gridInput.OnSelectBuilding += OnSelect;
			gridInput.OnSelectField	+= OnSelectField;
			gridInput.OnGrabBuilding   += OnGrab;
			gridInput.OnRelease		+= OnRelease;

			// Handlers are bound by method-name strings, so renaming an __On method breaks its
			// button.
			InjectHandler(GameUI.Instance.ConstructButton.Attept,  "__OnAttept");
			InjectHandler(GameUI.Instance.ConstructButton.Cancel,  "__OnCancel");
			InjectHandler(GameUI.Instance.ConstructButton.Rotation,"__OnRotate");
			InjectHandler(GameUI.Instance.ConstructButton.Storage, "__OnStorage");
			InjectHandler(GameUI.Instance.ConstructButton.Stop,	"__OnStop");
			InjectHandler(GameUI.Instance.ConstructButton.CompleteNow, "__OnCompleteNow");

			GameUI.Instance.ConstructButton.RequestFrameIn();
		}

		protected override void LeaveImpl()
		{
			// Materials are disposed before the temporary objects are destroyed.
			m_materials.ForEach(x=> x.Dispose());
			
			DismissEffects();
			HideUI();
			FilterExtensions.RemoveFilter(SingletonBehaviour<GUIEventQueue>.Instance, movingPermissionLevel, "default");
			gridInput.moveTarget = null;
			gridInput.OnSelectBuilding -= OnSelect;
			gridInput.OnSelectField	-= OnSelectField;
			gridInput.OnGrabBuilding   -= OnGrab;
			gridInput.OnRelease		-= OnRelease;

			Singleton<MobController>.Instance.ShowAllMob();

			BuildingModel model = sourceModel as BuildingModel;

			if(model != null) {
				model.Emit(BuildingModel.EventType.NONE);
			}

			// The real building is shown again and its forced alpha is cleared, undoing the
			// Initialize setup.
			if(m_building != null) {
				m_building.Show();
				BackBuildingViewController building = m_building.GetComponent<BackBuildingViewController>();

				building.isForcedAlpha = false;
				building.groundColor	= building.GetGroundColor();
			}
			// Both temporary objects belong to this mode and are destroyed on every leave.
			Destroy(m_temporaryBuilding.gameObject);
			Destroy(m_temporaryGround.gameObject);

			base.LeaveImpl();
		}
		
		protected override IBuildingModel sourceModel {
			get { return m_building.model; }
		}
							   
		protected virtual CheckBuyableResult isBuyable {
			get {
				PayableResult payable = facade.currentUser.IsPayable(movingPrice);
				return CheckBuyableResult.FromPayableResult(payable);
			}
		}

		protected virtual PriceModel movingPrice {
			get {
				// 移動距離の計算
				Vector2 orig = m_building.buildingModel.pos;
				Vector2 dest = m_model.pos;
				// Manhattan distance in cells, truncated to int: from (3,4) to (6,2) gives 3 + 2 =
				// 5.
				int dist = (int)(Mathf.Abs(orig.x-dest.x) + Mathf.Abs(orig.y-dest.y));

				return facade.session.GetMovingPrice(m_building.buildingModel, dist);
			}
		}

		protected virtual void OnGrab(Building building, Vector2 screenPos)
		{
			if(m_temporaryBuilding == null) {
				return;
			}

			// A grab counts only on the temporary building; grabbing anything else clears
			// m_grabbing.
			bool check = building == m_temporaryBuilding;
			if(!m_grabbing) {
				// つかみはじめの場合に差分を計っておく

				if(check) {
					// The offset is measured only when a grab starts, not on every grab event.
					Vector3 screenGrid = gridCamera.ScreenToWorld(screenPos);
					Vector3 buildingGrid = GridFacade.GridToWorld(building.pos);
					m_grabOffset = buildingGrid - screenGrid;
					m_grabOffset.z = 0f;
				}
			}

			m_grabbing = check;
		}

		protected virtual void OnRelease()
		{
			if(!m_grabbing) {
				return;
			}
			
			m_grabbing = false;
			m_enableTapMove = true;

			var placable = isPlacable;
			var buyable = isBuyable;

			// A placement error is reported before a price error, and only one message is shown.
			if(!placable.succeeded) {
				Singleton<AlertLog>.Current.AddMessage(placable.GetMsg());
				Singleton<SoundManager>.Instance.PlaySE("003_tap_error");
			} else if(!buyable.succeeded) {
				Singleton<AlertLog>.Current.AddMessage(buyable.GetMsg());
				Singleton<SoundManager>.Instance.PlaySE("003_tap_error");
			}

			GameUI.Instance.ConstructButton.FrameIn();
		}

		protected virtual void OnSelectField(global::Grid g)
		{
			if(!m_enableTapMove) {
				return;
			}

			if (m_initFrame == Time.frameCount) {
				return;
			}

			if(g == null) {
				return;
			}

			// The tapped cell is converted to world space and back before ClampPosition.
			Vector3 grid = GridFacade.GridToWorld(new Vector3(g.X, g.Y, 0f));

			m_model.floatPos = ClampPosition(GridFacade.WorldToGrid(grid));
			UpdatePosition();
			// The camera follows the new position over 0.2 s.
			gridCamera.MoveTo(GridFacade.GridToWorld(m_model.floatPos), 0.2f, new Tweening.TweeningContext.Method(Tweening.Methods.linear));

			m_model.movingCost = movingPrice;

			RequestUpdateState();
		}
		
		protected virtual void OnSelect(Building obj)
		{
			if(obj == null) {
				return;
			}
			
			// A tap on any building becomes a field tap on the cell under the first touch,
			// rounded: (4.6, 2.4) becomes (5, 2).
			Vector2 touch = gridCamera.ScreenToWorld(gridInput.lastTouches[0].position);
			Vector3 grid = GridFacade.WorldToGrid(touch);
			grid.x = Mathf.Round(grid.x);
			grid.y = Mathf.Round(grid.y);
			OnSelectField(new global::Grid((int)grid.x, (int)grid.y));
		}
		
		protected virtual void __OnAttept()
		{
			var placable = isPlacable;
			var buyable = isBuyable;
			
			if(!placable.succeeded || !buyable.succeeded) {
				// The implicit bool of placable picks the message: if placement succeeded, the
				// price failure is shown, otherwise the placement failure.
				string msg = placable ? buyable.GetMsg() : placable.GetMsg();
				Singleton<AlertLog>.Current.AddMessage(msg);
				Singleton<SoundManager>.Instance.PlaySE("003_tap_error");
				return;
			}


			PlayDropAction(true /* isSe */, true /* isAction */);
			m_temporaryBuilding.GetComponent<MoveArrowViewController>().Close();

			Attept();
		}

		protected virtual void Attept()
		{
			// Sends every source/target pair with the current price; StartNormal then leaves this
			// mode.
			facade.Modify(GenerateUpdate().ToList(), movingPrice);
			facade.StartNormal();
		}

		protected override IEnumerable<IBuildingMoving> GenerateMovings()
		{
			// Materials join the base movings, so IsMoving also sees them.
			return base.GenerateMovings().Concat(m_materials.Cast<IBuildingMoving>());
		}

		protected override IEnumerable<CTuple<Building, IBuildingModel>> GeneratePairs()
		{
			yield return new CTuple<Building, IBuildingModel>(m_building, m_building.model);
			foreach(var material in m_materials) {
				yield return new CTuple<Building, IBuildingModel>(material.building, material.model);
			}
		}

		/// <summary>
		/// Pairs each real source model with its temporary target, main building first; used by
		/// isPlacable and Attept.
		/// </summary>
		IEnumerable<CTuple<BuildingModel, TemporaryBuildingModel>> GenerateUpdate()
		{
			yield return new CTuple<BuildingModel, TemporaryBuildingModel>(m_building.buildingModel, m_model);
			foreach(var material in m_materials) {
				yield return new CTuple<BuildingModel, TemporaryBuildingModel>(material.source, material.model);
			}
		}

		protected bool IsMoving {
			get {
				IEnumerable<IBuildingMoving> movings = GenerateMovings();
				// True when any moving's int-truncated position differs from its source.
				return movings.Any(bm => (int)bm.source.pos.x != (int)bm.pos.x || (int)bm.source.pos.y != (int)bm.pos.y);
			}
		}
		
		protected virtual void __OnCancel()
		{
			facade.StartNormal();
		}
		
		protected virtual void __OnRotate()
		{
			foreach(BuildingMaterial x in m_materials) {
				// Each material's offset from the main building is rotated and re-added, so
				// materials turn around the main building's position before each model rotates in
				// place.
				Vector2 baseVec = (x.model.pos - m_model.pos);
				x.model.pos = m_model.pos + baseVec.Rotate(true);
				x.model.Rotate();
			}
			m_model.Rotate();
			// Rotation changes the shape's orientation, so the collider offset is recomputed.
			SetColliderPosition();
			RequestUpdateState();

			Singleton<SoundManager>.Instance.PlaySE("051_e_build_rotate");
		}
		
		protected virtual void __OnStorage()
		{
			// Removability is checked before storability, with separate messages.
			var removable = facade.IsRemovable(m_building);
			if(!removable) {
				Singleton<AlertLog>.Current.AddMessage(removable.GetMsg());
				Singleton<SoundManager>.Instance.PlaySE("003_tap_error");
				return;
			}

			Models.Defs.BuildingDef def = m_model.def;
			if(!def.isStorable) {
				Singleton<AlertLog>.Current.AddMessage(GameString.GetString(Message.Common_msg.BUILDING_ERROR_FAILED_BY_STORABLE));
				Singleton<SoundManager>.Instance.PlaySE("003_tap_error");
				return;
			}

			// Store and the return to normal happen only inside the TryStorage callback.
			m_building.TryStorage(false /*isReverseable*/, ()=> {
				m_building.Store();
				facade.StartNormal();
			});
		}
		
		protected virtual void __OnStop()
		{
			// The UI stays hidden while the confirm panel is open; Cancel shows it again and Ok
			// leaves the mode.
			HideUI();
			SingletonBehaviour<PanelManager>.Instance.Show<PanelGeneralConfirm>("GeneralConfirmPanel", 
			p=> {
				p.message	   = GameString.GetString(Message.Common_msg.CONFIRM_BUILDING_CANCEL);
				p.OnOk		  += ()=> {
					m_building.CancelBuild();
					facade.StartNormal();
				};
				p.OnCancel	  += ()=> ShowUI();
			});
		}

		protected virtual void __OnCompleteNow()
		{
			HideUI();
			SingletonBehaviour<PanelManager>.Instance.Show<PanelConfirmBoostBuilding>("ConfirmBoostBuildingPanel", 
			p=> {
				p.SetBuildingData(m_building);
				p.OnOk		  += ()=> {
					m_building.CompleteNow();
					facade.StartNormal();
				};
				p.OnCancel	  += ()=> ShowUI();
				var tickets = facade.currentUser.items.tickets[Models.Defs.ItemDef.TYPE.TICKET];
				bool hasTicket = IEnumerableExtensions.Any(tickets);
				// The ticket button is active only with at least one ticket and no tutorial
				// running.
				p.SetActibeTicketButton(hasTicket && !SingletonBehaviour<TutorialController>.Instance.processing);
				p.OnUseTicket += () => {
					GameUI.Instance.ShowUseTicket(m_building,true);
				};
			});
		}
		
		protected override void ForEachBuilding(System.Action<Building> action)
		{
			// Each ForEach override extends the base iteration to the materials, so lift
			// animations, grounds, models and placability flags cover the whole group.
			base.ForEachBuilding(action);
			m_materials.ForEach(x=>action(x.building));
		}

		protected override void ForEachGround(System.Action<FieldRange> action)
		{
			base.ForEachGround(action);
			m_materials.ForEach(x=>action(x.ground));
		}
		
		protected override void ForEachModel(System.Action<TemporaryBuildingModel> action)
		{
			base.ForEachModel(action);
			m_materials.ForEach(x=>action(x.model));
		}

		protected override void SetPlacable(bool flag)
		{
			base.SetPlacable(flag);
			m_materials.ForEach(x=>x.model.SetPlacable(flag));
		}
		
		protected virtual void ShowUI()
		{
			// The first flag is false for roads.
			GameUI.Instance.ConstructButton.Show(!m_temporaryBuilding.model.isRoad, 
				false, 
				false,
				false);
		}
		
		protected virtual void HideUI()
		{
			GameUI.Instance.ConstructButton.Hide();
		}

		protected virtual void SetColliderPosition()
		{
			// 見やすい位置が判断できないのでかなりベタで。。 
			float scale = (1f + (1f / Mathf.Max(m_model.shape.x, m_model.shape.y)));
			float buildingW;
			if(!m_model.rotation) {
				// Example, shape 2x3 unrotated: scale-1 = 1/3, (2 + 1) * 2 - 1 = 5, 5/3 - 1/3 =
				// 1.333, so x = -33.3. Rotated: (3 - 1) * 2 - 1 = 3, giving 0.667, so x = -16.7
				// and y = -(3-2) * 12.5 = -12.5.
				buildingW = ((Mathf.Min(m_model.shape.x, m_model.shape.y) + Mathf.Abs(m_model.shape.x - m_model.shape.y)) * 2 - 1) * (scale-1) - (scale-1);
			}
			else {
				buildingW = ((Mathf.Max(m_model.shape.x, m_model.shape.y) - Mathf.Abs(m_model.shape.x - m_model.shape.y)) * 2 - 1) * (scale-1) - (scale-1);
			}

			Vector3 pos = m_model.rotation ? new Vector3(buildingW * -25f, -(m_model.shape.y - m_model.shape.x) * 12.5f, 0f) : new Vector3(buildingW * -25f, 0f, 0f);
			m_temporaryBuilding.sprite.SetColliderPosition(pos);
		}
		
		protected virtual void LateUpdate()
		{
			if(!m_grabbing) {
				return;
			}

			if(gridInput.lastTouches == null || gridInput.lastTouches.Length == 0) {
				return;
			}
			
			Vector2 touch = gridInput.lastTouches[0].position;

			Vector3 screenGrid = gridCamera.ScreenToWorld(touch);
			// Adding the grab offset keeps the grabbed point under the finger.
			screenGrid += m_grabOffset;
			m_model.floatPos = ClampPosition(GridFacade.WorldToGrid(screenGrid));

			if(!UpdatePosition()) {
				// 移動が変っていなかったら何もしない
				return;
			}

			// Price, state and the move sound update only when the cell actually changes, so the
			// sound plays once per cell.
			m_model.movingCost = movingPrice;

			RequestUpdateState();
			Singleton<SoundManager>.Instance.PlaySE("050_e_build_move");
		}

		/// <summary>
		/// Returns whether m_model.pos changed since the last call. On a change, every material
		/// shifts by the same delta, e.g. from (3,3) to (4,5) by (1,2), except on the first call
		/// while m_lastPos holds the sentinel.
		/// </summary>
		bool UpdatePosition()
		{
			if(m_lastPos == m_model.pos) {
				return false;
			}
			Vector2 dif = m_model.pos - m_lastPos;

			if(m_lastPos != new Vector2(-1f, -1f)) {
				foreach(BuildingMaterial x in m_materials) {
					x.model.pos += dif;
				}
			}

			m_lastPos = m_model.pos;
			return true;
		}
	}
}
