/*
 * Binds one building model to its grid object and forwards the model's events to the
 * BuildingHandler components that accept that model. Events are queued and handed out later, on a
 * delayed call. The object is pooled: OnAcquire turns it back on, Initialize binds a model, and
 * OnRelease detaches the model and parks the object. The class also answers UI questions for the
 * current session, such as balloons, storing and moving; most of these return false in a friend's
 * view. Its action methods check the price first where there is one, then pass the current user
 * and the model to the matching action extension.
 */
#define ERROR_LOG_ENABLED

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core;
using President.Models;
using President.Models.Defs;

namespace President.Grid {
	/// <summary>
	/// 表示用建物情報
	/// </summary>
	public partial class Building : Element, ITapHandler, IPrefabCacheHandlerRoot {
		/// <summary>
		/// Used only by ProcessEvents, to log exceptions thrown by handlers.
		/// </summary>
		private static readonly Logger Logger = new Logger("building");

		public event Action OnSelect;
		public event Action OnUnselect;

		/// <summary>
		/// Set by Initialize and cleared by OnDestroy. HandleEvent stays subscribed to this model's
		/// OnEvent for as long as it is set.
		/// </summary>
		IBuildingModel m_model;
		/// <summary>
		/// m_allHandlers holds every BuildingHandler on the object and is read once in Awake.
		/// m_handlers is the subset that accepts the current model and is rebuilt by
		/// InitializeHandlers.
		/// </summary>
		BuildingHandler[] m_allHandlers;
		List<BuildingHandler> m_handlers;
		IColorProvider[] m_colorProviders;
		/// <summary>
		/// Refresh fills this queue and ProcessEvents empties it. OnRelease clears it so events
		/// from a previous model never reach the next one.
		/// </summary>
		Queue<BuildingModel.Event> m_events = new Queue<BuildingModel.Event>();
		/// <summary>
		/// Generation counter that Initialize and OnDestroy both increase. Background work
		/// remembers the value it started with and does nothing if the counter has moved on since.
		/// </summary>
		int m_context;
		FieldRangeEffect m_effectRectPlane;
		SpriteController m_spriteController;
		bool m_selected;
		AutoAssetHolder m_assetHolder = new AutoAssetHolder();

		private BackBuildingViewController m_backBuildingViewController;
		/// <summary>
		/// While true, isMoveable reports false whatever the model says.
		/// </summary>
		public bool IsStorageAnimating;

		// このスクリプトが有効になった直後に一回しか呼ばれない
		public void Awake() {
			// balloonRoot is a child placed at the building's origin. Show and Hide switch it on
			// and off.
			var rootObjective = new GameObject("balloonRoot");
			rootObjective.transform.parent =  base.transform;
			rootObjective.transform.localPosition = Vector3.zero;
			balloonRoot = rootObjective.transform;

			m_backBuildingViewController = GetComponent<BackBuildingViewController>();
			m_allHandlers = GetComponents<BuildingHandler>();
			m_handlers = new List<BuildingHandler>(m_allHandlers.Length);
			// Interfaces cannot go through the generic GetComponents here, so the untyped result
			// is cast. Refresh repeats this lookup on COME_USER_AREA.
			m_colorProviders = GetComponents(typeof(IColorProvider)).Cast<IColorProvider>().ToArray();
		}

		bool ITapHandler.RespondTo() {
			return true;
		}

		/// <summary>
		/// Reaches every handler, including those invalidated for the previous model, because
		/// m_handlers is only rebuilt later in Initialize.
		/// </summary>
		void IPrefabCacheHandlerRoot.OnAcquire() {
			enabled = true;
			foreach(var handler in m_allHandlers) {
				handler.OnAcquire();
			}
		}

		/// <summary>
		/// Only handlers that accepted the current model get OnRelease.
		/// </summary>
		void IPrefabCacheHandlerRoot.OnRelease() {
			enabled = false;
			foreach(var handler in m_handlers) {
				handler.OnRelease();
			}
			// OnDestroy is called directly here. It unsubscribes from the model, disposes the held
			// assets, bumps m_context and removes the effect plane, but the GameObject itself
			// survives for reuse.
			OnDestroy();
			m_events.Clear();
			// Parks the pooled object far off the grid instead of deactivating it.
			transform.localPosition = Vector3.left * 100000f;
		}

		protected override void OnUpdatePosition(Vector3 posVal) {
            sprite.hook.UpdatePosition(posVal);
            sprite.ReplaceSegments();
            sprite.RepositionBalloonZ();
        }

		public override float zOffset {
			get {
				return BuildingGeometryExtensions.GetZOffset(model);
			}
		}

		public IBuildingModel model {
			get { return this.m_model; }
			private set { this.m_model = value; }
		}

		public BuildingConfig config {
			get;
			set;
		}

		public BuildingModel buildingModel {
			get { return model as BuildingModel; }
		}

		public IColorProvider[] colorProviders {
			get { return m_colorProviders; }
		}

		public FieldRangeEffect EffectRectPlane {
			get {
				return m_effectRectPlane;
			}
		}

		public Rect spriteRect {
			get {
				return sprite.spriteRect;
			}
		}

		/// <summary>
		/// Resolved through the singleton on every access; no reference is stored.
		/// </summary>
		public GridFacade facade {
			get { return SingletonBehaviour<GridFacade>.Instance; }
		}

		public RendererHook hook {
			get {
				return GetComponent<RendererHook>();
			}
		}

		public BuildingAnimationPlayer animationPlayer {
			get {
				return GetComponent<BuildingAnimationPlayer>();
			}
		}

        /// <summary>
        /// Only the sprite controller is cached. hook, animationPlayer and the effect and balloon
        /// properties call GetComponent on each access.
        /// </summary>
        public SpriteController sprite {
			get {
				return m_spriteController ?? (m_spriteController = GetComponent<SpriteController>());
			}
		}

		public int selectCount {
			get;
			set;
		}

		/// <summary>
		/// X and Y read buildingModel, so they assume the model is a BuildingModel.
		/// </summary>
		public int X {
			get {
				return buildingModel.x;
			}
		}

		public int Y {
			get {
				return buildingModel.y;
			}
		}

		/// <summary>
		/// Width and Height truncate the rotated shape to whole cells.
		/// </summary>
		public int Width {
			get {
				return (int)(BuildingGeometryExtensions.GetRotatedShape(model).x);
			}
		}

		public int Height {
			get {
				return (int)(BuildingGeometryExtensions.GetRotatedShape(model).y);
			}
		}

		public override Vector2 pos {
			get {
				return model.pos;
			}
		}

		public override GridLayer layer {
			get {
				return BuildingLayerExtensions.GetLayer(model);
			}
		}

		/// <summary>
		/// The setter always updates the sprite and raises OnSelect or OnUnselect, even when the
		/// value does not change.
		/// </summary>
		public bool selected {
			get {
				return m_selected;
			}
			set {
				m_selected = value;
                sprite.UpdateSelection();
				if(value) {
					OnSelect.SafeInvoke();
				} else {
					OnUnselect.SafeInvoke();
				}
			}
		}

		public Color color {
			get {
				return sprite.color;
			}
			set {
				sprite.color = value;
			}
		}

		public AreaEffectController areaEffect {
			get {
				return GetComponent<AreaEffectController>();
			}
		}

		public SpriteEffectController spriteEffect {
			get {
				return GetComponent<SpriteEffectController>();
			}
		}

		public AreaEffectDisplayController areaEffectDisplay {
			get {
				return GetComponent<AreaEffectDisplayController>();
			}
		}

		public BalloonController balloon {
			get {
				return GetComponent<BalloonController>();
			}
		}

		public Transform balloonRoot { get; private set; }

		public BackBuildingViewController BackBuildingViewController {
			get { return m_backBuildingViewController; }
		}

		public Vector2 offset {
			get {
                return sprite.offset;
			}
			set {
                sprite.offset = value;
			}
		}

		public bool isSellable {
			get {
				return buildingModel.isSellable;
			}
		}

		public bool isCompletable {
			get {
				if(facade.session.isFriendView) {
					return false;
				}
				return buildingModel.isCompletable;
			}
		}

		public bool isPromotionCompletable {
			get {
				if(facade.session.isFriendView) {
					return false;
				}
				return buildingModel.isPromotionCompletable;
			}
		}

		/// <summary>
		/// Unlike isCompletable, this also returns false when the model is not a BuildingModel.
		/// </summary>
		public bool isCollectable {
			get {
				if(facade.session.isFriendView) {
					return false;
				}
				return buildingModel !=null && buildingModel.isCollectable;
			}
		}

		/// <summary>
		/// If this building shows no balloon of its own, the question passes to the grid object of
		/// its base promotion model, looked up through facade.Retrieve.
		/// </summary>
		public bool hasBalloon {
			get {
				if(HasBalloon()) {
					return true;
				}
				var promotionModel = buildingModel.basePromotionModel;
				if(promotionModel != null) {
					Building building = facade.Retrieve(promotionModel);
					return building.HasBalloon();
				}
				return false;
			}
		}

		/// <summary>
		/// A balloon counts only for a BuildingModel that is completable, promotion-completable or
		/// collectable, and only when the first child Button has a Collider that is enabled.
		/// </summary>
		private bool HasBalloon() {
			if(isNotActualBuilding || (!isCompletable && !isPromotionCompletable && !isCollectable)) {
				return false;
			}
			var button = GetComponentInChildren<Button>();
			if(button == null) {
				return false;
			}
			var collider = button.GetComponent<Collider>();
			if(collider == null) {
				return false;
			}
			// A collectable building whose collect status is NONE shows no balloon.
			if(isCollectable && buildingModel.GetCollectStatus() == BuildingModel.CollectStatus.NONE) {
				return false;
			}
			return collider.enabled;
		}

		/// <summary>
		/// Returns the first child Button, or else the base promotion building's first Button. It
		/// returns null when there is neither.
		/// </summary>
		public Button GetBalloon() {
			var button = GetComponentInChildren<Button>();
			if(button != null) {
				return button;
			}
			var promotionModel = buildingModel.basePromotionModel;
			if(promotionModel != null) {
				var building = facade.Retrieve(promotionModel);
				return building.GetComponentInChildren<Button>();
			}
			return null;
		}

		/// <summary>
		/// Counts only an active, enabled-collider child button named "ItemIcon" or "CoinIcon".
		/// Friend view, non-BuildingModel models and completable buildings never count.
		/// </summary>
		public bool hasProductBalloon {
			get {
				if(facade.session.isFriendView) {
					return false;
				}
				if(isNotActualBuilding || isCompletable) {
					return false;
				}
				var button = GetComponentInChildren<Button>();
				if(button == null) {
					return false;
				}
				if(!button.gameObject.activeInHierarchy) {
					return false;
				}
				var collider = button.GetComponent<Collider>();
				if(collider == null) {
					return false;
				}
				if(!collider.enabled) {
					return false;
				}
				return button.name == "ItemIcon" || button.name == "CoinIcon";
			}
		}

		/// <summary>
		/// Also true when the model is null, because a null reference is never a BuildingModel.
		/// </summary>
		public bool isNotActualBuilding {
			get {
				return !(model is BuildingModel);
			}
		}

		public bool isTemporary {
			get {
				return model is TemporaryBuildingModel;
			}
		}


		/// <summary>
		/// フレンドのみ作業可能のチェック
		/// </summary>
		public bool isTouchable {
			get {
				bool result = true;
				if(Session.current.isMulti && buildingModel != null
					&& !buildingModel.completed && !buildingModel.user.IsSameUser(facade.currentUser)) {
					result = false;
				}

				return result;
			}
		}

		public bool isStorable {
			get {
				if(facade.session.isFriendView) {
					return false;
				}
				return buildingModel != null && buildingModel.IsStorable(facade.currentUser);
			}
		}

		/// <summary>
		/// True in a team multi session for a BuildingModel whose type cannot be moved.
		/// </summary>
		public bool pretendMoveable {
			get {
				var model = buildingModel;
				return Session.current.isTeamMulti && model != null && !model.def.type.isMoveable;
			}
		}

		public bool isMoveable {
			get {
				if(facade.session.isFriendView) {
					return false;
				}
				return buildingModel != null && buildingModel.IsMoveable(facade.currentUser) && !IsStorageAnimating;
			}
		}

		/// <summary>
		/// The order matters here. Bumping m_context voids pending asset work for the previous
		/// model. The model must be set before InitializeHandlers, which tests each handler against
		/// it. The initial Event queues the first dispatch.
		/// </summary>
		public void Initialize(GridFacade fac, IBuildingModel bmodel, BuildingConfig bconfig) {
            m_context++;
            // Roads go on the GridBG layer and everything else on Grid, applied to every child.
            gameObject.SetLayerRecursively(bmodel.isRoad ? LayerManager.GridBG : LayerManager.Grid);
			this.model = bmodel;
			this.config = bconfig;
			InitializeHandlers();
			bmodel.OnEvent += HandleEvent;

			transform.parent = fac.transform;

			Reposition();
			Refresh(new BuildingModel.Event(bmodel));
			UpdateAssetHolding(bconfig.unpack);
		}

		/// <summary>
		/// Skips non-BuildingModel models and object-type defs. For example, if Initialize leaves
		/// m_context at 3 and OnRelease raises it to 4 before the background job runs, the job sees
		/// 3 != 4 and does not set the assets.
		/// </summary>
		void UpdateAssetHolding(bool unpack) {
			if(buildingModel == null) {
				return;
			}
			if(buildingModel.def.type.isObject) {
				return;
			}
			var context = m_context;
			SingletonBehaviour<GridFacade>.Instance.ScheduleBackground(() => {
				if(context != m_context) {
					return;
				}
				// Replaces the held set with one generator per required asset pair, carrying the
				// unpack flag from the config.
				m_assetHolder.Set(buildingModel.GetRequiredAssets().Select(x => new BuildingSpriteRequester.Generator(x.first, x.second, unpack)));
			});
		}
		
		/// <summary>
		/// Unity calls this when the object is destroyed, and OnRelease also calls it. The null
		/// check makes a second call after release harmless.
		/// </summary>
		protected void OnDestroy() {
			m_context++;
			if(model != null) {
				model.OnEvent -= HandleEvent;
				model = null;
			}
			m_assetHolder.Dispose();
            DestroyEffectAreaPlane();
		}

		/// <summary>
		/// Several events raised before the delayed call runs are all handled by the first
		/// ProcessEvents. Calls scheduled after that find the queue empty and return.
		/// </summary>
		void Refresh(BuildingModel.Event evt) {
			if(evt.type == BuildingModel.EventType.COME_USER_AREA) {
				m_colorProviders = GetComponents(typeof(IColorProvider)).Cast<IColorProvider>().ToArray();
			}
			m_events.Enqueue(evt);
			DelayedCall.Schedule(() => { ProcessEvents(); });
		}
		
		/// <summary>
		/// Leaves the queue untouched while disabled. The !this test uses Unity's destroyed-object
		/// check. Reposition runs once per batch, not once per event.
		/// </summary>
		public void ProcessEvents() {
			
			if(this.enabled == false) {
				return;
			}

			if(m_events.Count == 0 
				|| !this) {
				return;
			}

			Reposition();

			var frame = Time.frameCount;
			while(m_events.Count > 0) {
				var evt = m_events.Dequeue();
				
				// Each event goes to every handler whose ShouldDispatch allows it. An exception is
				// logged and the loop goes on to the next handler, and dispatchedAt is stamped
				// with this frame even on failure.
				foreach(var handler in this.m_handlers) {
					if(handler.ShouldDispatch()) {
						try {
                            handler.OnUpdateBuilding(evt);
						} catch(Exception e) {
							ExceptionDebugger.DetectUnsupportedException(e);
							Logger.Error("{0}", e);
						} finally {
							handler.dispatchedAt = frame;
						}						
					}
				}
			}
		}
		
		/// <summary>
		/// A handler that cannot serve the model is invalidated and left out of m_handlers.
		/// Initialize runs only on those that remain.
		/// </summary>
		public void InitializeHandlers() {
			m_handlers.Clear();
			foreach(var handler in m_allHandlers) {
				if(handler.IsCapableFor(model) == false) {
					handler.Invalidate();
					continue;
				}
				m_handlers.Add(handler);
				handler.Initialize(model);
			}
		}

		/// <summary>
		/// Dispatches at once, bypassing the queue. Unlike ProcessEvents it skips destroyed or
		/// invalidated handlers, ignores ShouldDispatch and lets exceptions escape.
		/// </summary>
		public void InvokeHandlers(BuildingModel.Event evt) {
			foreach(var handler in this.m_handlers) {
				if(handler) {
					if(handler.invalidated) {
						continue;
					}
					handler.OnUpdateBuilding(evt);
				}
			}
		}

		void HandleEvent(BuildingModel.Event evt) {
			Refresh(evt);
		}
		
		public void ProduceStart(BuildingProductItemDef item) {
			StartProductItemActionExtensions.ProduceStart(facade.currentUser, buildingModel, item);
		}

		public void ProduceCollect() {
			ProduceCompleteExtensions.ProduceComplete(facade.currentUser, buildingModel);
		}

		public void Complete() {
			FinishBuildingActionExtensions.Complete(facade.currentUser, buildingModel, facade.features);
		}

		public void Collect() {
			CollectActionExtensions.Collect(facade.currentUser, buildingModel);
		}

		public void CollectItem(Def<ItemDef>.Ref item, int count, DateTime collectedAt) {
			CollectItemExtensions.CollectItem(facade.currentUser, buildingModel, item, count, collectedAt);
		}

		public void PromoteComplete() {
			FinishPromotionBuildingActionExtensions.PromoteComplete(facade.currentUser, buildingModel);
		}

		/// <summary>
		/// The gold price comes from the remaining promotion time. The completion effect plays only
		/// when the user can pay; otherwise the failed PayableResult is shown.
		/// </summary>
		public void PromoteCompleteNow() {
			var price = PriceModel.TimeBoostGold(buildingModel.promotionTimeRemainings);
			var result = facade.currentUser.IsPayable(price);
			if(result) {
				FinishPromotionBuildingNowActionExtensions.PromoteCompleteNow(facade.currentUser, buildingModel, price, facade.features);
                GetComponent<CompleteEffectController>().ShotComplete();
			} else {
				GameUI.Instance.ShowInsufficient(result);
			}
		}

		/// <summary>
		/// Ticket speed-ups build a price with all three amounts at zero and only the tickets set.
		/// They play the completion effect without a payability check here.
		/// </summary>
		public void FasterPromoteTime(List<ItemModel> tickets) {
			var price = new PriceModel(0, 0, 0, tickets);
			FasterPromotionExtensions.FasterPromotion(facade.currentUser, buildingModel, price, facade.features);
            GetComponent<CompleteEffectController>().ShotComplete();
		}


		/// <summary>
		/// Every valid handler hears the tap, and then the select animation and tap effect play
		/// where their components exist.
		/// </summary>
		public void Tap() {
			foreach(var handler in this.m_handlers) {
				if(handler.invalidated) {
					continue;
				}
				handler.OnTap();
			}
			StartTapEffect();
		}

		public void StartTapEffect() {
			var animationPlayer = GetComponent<BuildingAnimationPlayer>();
			if(animationPlayer) {
				animationPlayer.PlaySelectAnimation();
			}
			var completeEffect = GetComponent<CompleteEffectController>();
			if(completeEffect) {
				completeEffect.ShotTapEffect();
			}
		}

		public void CompleteNow() {
			var price = PriceModel.TimeBoostGold(buildingModel.buildingTimeRemainings);
			var result = facade.currentUser.IsPayable(price);
			if(result) {
				FinishBuildingNowActionExtensions.CompleteNow(facade.currentUser, buildingModel, price, facade.features);
				GetComponent<CompleteEffectController>().ShotComplete();
			} else {
				GameUI.Instance.ShowInsufficient(result);
			}
		}

        public void FasterCompleteTime(List<ItemModel> tickets) {
			var price = new PriceModel(0, 0, 0, tickets);
			FasterBuildingCompleteWithTicketActionExtensions.FasterComplete(facade.currentUser, buildingModel, price, facade.features);
			GetComponent<CompleteEffectController>().ShotComplete();
		}
		
		public void CancelBuild() {
			BuildingDeleteExtensions.Cancel(facade.currentUser, buildingModel);
		}
		
		public void CancelBuyout() {
			var buyoutModel = Session.current.buyouts.GetLatestBuyoutModel(buildingModel);
			BuyoutCancelExtensions.BuyoutCancel(facade.currentUser, buyoutModel);
		}

		/// <summary>
		/// Only a fishing-boostable building is priced, on its remaining fishing time. The boost
		/// itself is applied through the model, not an action extension.
		/// </summary>
		public void BoostFishing() {
			if(buildingModel.isFishingBoostable){
                var price = PriceModel.TimeBoostGold(buildingModel.fish.remainingFishing);
				PayableResult PayableResult = facade.currentUser.IsPayable(price);
				if(PayableResult) {
					buildingModel.BoostFishing();
				} else {
					GameUI.Instance.ShowInsufficient(PayableResult);
				}
			}
		}

		public void FasterFishing(List<ItemModel> tickets) {
			if(buildingModel.isFishingBoostable){
				buildingModel.FasterFishing(tickets);
			}
		}

		public void BoostCoin() {
			if(buildingModel.isBoostable){
				var price = PriceModel.TimeBoostGold(buildingModel.increaseTime);
				PayableResult result = facade.currentUser.IsPayable(price);
				if(result) {
					BoostCoinExtensions.BoostCoin(facade.currentUser, buildingModel);
				} else {
					GameUI.Instance.ShowInsufficient(result);
				}
			}
		}

		public void FasterCoin(List<ItemModel> tickets) {
			var price = new PriceModel(0, 0, 0, tickets);
			if(buildingModel.isBoostable){
				FasterCoinActionExtensions.FasterCoin(facade.currentUser, buildingModel, price);
			}
		}

		/// <summary>
		/// Nothing happens when the action's gold price is zero or less.
		/// </summary>
		public static void BoostAllCoin(BoostAllCoinAction action) {
			var facade = SingletonBehaviour<GridFacade>.Instance;
			var price = action.price;
			if(price.gold > 0) {
				var result = facade.currentUser.IsPayable(price);
				if(result) {
					BoostAllCoinExtensions.BoostAllCoin(facade.currentUser, action);
					// Resolves the action's building references against the current user's
					// buildings, then to their grid objects. The effect coroutine runs on the
					// facade, so it does not depend on any single building.
					var buildings = ModelReferences.Values(action.buildings, facade.currentUser.buildings).Select(x => facade.Retrieve(x));
					facade.StartCoroutine(BoostAllEffect(action.coin, buildings.ToList()));
				} else {
					GameUI.Instance.ShowInsufficient(result);
				}
			}
		}

		/// <summary>
		/// The boosted buildings give their coin effect one after another, 0.1 s apart; the coin
		/// figure is split evenly among them, the first taking what the division leaves over.
		/// </summary>
		static IEnumerator BoostAllEffect(int coin, List<Building> buildings) {
			// For example, 10 coins over 3 buildings gives share 3, so the first gets 10 - 3*2 = 4
			// and each of the others gets 3. A building lacking either effect controller is
			// skipped, but the 0.1 s wait still runs for it.
			if(buildings.Count == 0) {
				yield break;
			}
			var share = coin / buildings.Count;
			for(int i = 0; i < buildings.Count; i++) {
				var building = buildings[i];
				var coinEffect = building ? building.GetComponent<CoinEffectController>() : null;
				var rewardEffectController = building ? building.GetComponent<RewardEffectController>() : null;
				if(coinEffect && rewardEffectController) {
					rewardEffectController.ShotCoinEffect(true, 6, false);
					coinEffect.RequestEffect(i == 0 ? coin - share * (buildings.Count - 1) : share);
				}
				yield return new WaitForSeconds(0.1f);
			}
		}

		public void BoostActiveSkill() {
			if(buildingModel.isBoostable){
				PayableResult result = facade.currentUser.IsPayable(PriceModel.TimeBoostGold(buildingModel.activeSkillRemainings));
				if(result) {
					BoostActiveSkillExtensions.BoostActiveSkill(facade.currentUser, buildingModel);
				} else {
					GameUI.Instance.ShowInsufficient(result);
				}
			}
		}

		public void FasterActiveSkill(List<ItemModel> tickets) {
			if(buildingModel.isBoostable) {
				var price =  new PriceModel(0, 0, 0, tickets);
				FasterActiveSkillActionExtensions.FasterActiveSkill(facade.currentUser, buildingModel, price);
			}
		}

		/// <summary>
		/// Elapsed time is scaled by speedForProduce before it is taken from the first product
		/// item's time. The remainder sets the gold price.
		/// </summary>
		public void BoostProduct() {
			var startedAt = buildingModel.productItem.GetStartedAt(buildingModel);
			var timeElapsed = (TimeProvider.time - startedAt).Mul(buildingModel.speedForProduce);
			var timeRemainings = buildingModel.productItem.GetItem(0).time - timeElapsed;
			var priceModel = PriceModel.TimeBoostGold(timeRemainings);
			PayableResult result = facade.currentUser.IsPayable(priceModel);
			if(result) {
				BoostProductExtensions.BoostProduct(facade.currentUser, buildingModel);
			} else {
				GameUI.Instance.ShowInsufficient(result);
			}
		}

		public void FasterProduct(List<ItemModel> tickets) {
			var price = new PriceModel(0, 0, 0, tickets);
			FasterProductActionExtensions.FasterProduct(facade.currentUser, buildingModel, price);
		}

		/// <summary>
		/// The remaining time is the generated item's time minus the model's elapsed production
		/// time.
		/// </summary>
		public void BoostCollectItem() {
			var timeElapsed = buildingModel.timeElapsedForProduce;
			var timeRemainings = buildingModel.GetGenerateItem().time - timeElapsed;
			var priceModel = PriceModel.TimeBoostGold(timeRemainings);
			PayableResult result = facade.currentUser.IsPayable(priceModel);
			if(result) {
				BoostCollectItemExtensions.BoostCollectItem(facade.currentUser, buildingModel);
			} else {
				GameUI.Instance.ShowInsufficient(result);
			}
		}

		public void FasterCollectItem(List<ItemModel> tickets) {
			var price = new PriceModel(0, 0, 0, tickets);
			FasterCollectItemActionExtensions.FasterCollectItem(facade.currentUser, buildingModel, price);
		}

		/// <summary>
		/// Plays the building's own sound and then the fixed obstacle-clearing effect.
		/// </summary>
		private void PlayReleaseSE() {
			Singleton<SoundManager>.Instance.PlaySE(buildingModel.def.sound);
			Singleton<SoundManager>.Instance.PlaySE("127_e_clear_obstacles");
		}

		/// <summary>
		/// Only a BlankBuildingModel can be released this way. Any other model only logs an error.
		/// </summary>
		public void Release() {
			if(buildingModel is BlankBuildingModel) {
				PlayReleaseSE();
				ReleaseObjectActionExtensions.Release(facade.currentUser, buildingModel);
			} else {
				var logger = new Logger("Buidlings");
				logger.Error("ユーザーの建物除去できません");
			}
		}

		public void ReleaseWithGold() {
			PlayReleaseSE();
			ReleaseObjectWithGoldActionExtensions.ReleaseWithGold(facade.currentUser, buildingModel);
		}

		public void Sale() {
			BuildingDeleteExtensions.Sale(facade.currentUser, buildingModel);
		}
		/// <summary>
		/// An active hunt is updated before storing, so the hunt state is settled first.
		/// </summary>
		public void Store() {
			if(buildingModel.hunting != null) {
				HuntUpdateExtensions.HuntUpdate(facade.currentUser, buildingModel.hunting, buildingModel);
			}
			StorageExtensions.Store(facade.currentUser, buildingModel);
		}
		public void HuntTap() {
			HuntTapExtensions.HuntTap(facade.loginUser, buildingModel, buildingModel.hunting, facade.currentUser);
		}
		public void HuntSearch() {
			HuntMissTapExtensions.HuntSearch(facade.loginUser, buildingModel, facade.session.hunt, facade.currentUser);
		}

		public void SetHighlight(float time) {
			sprite.Highlight(time);
		}

		/// <summary>
		/// When storage is full, onOk is never called: multi sessions get a plain alert, and other
		/// sessions get a prompt to expand storage. Otherwise the first matching warning in this
		/// order is shown with onOk as its confirm action. A building with none of these features
		/// runs onOk at once.
		/// </summary>
		public void TryStorage(bool normal, Action onOk) {
			if(!SingletonBehaviour<GridFacade>.Instance.currentUser.storageBuildings.Addable(buildingModel.buildingParam)) {
				if(SingletonBehaviour<GridFacade>.Instance.session.isMulti) {
					var alertMessage = GameString.GetString(Message.Common_msg.STORAGE_ALERT_LIMIT_ERROR);
					GameUI.Instance.ShowAlertDialog(alertMessage, () => {});
				} else {
					var alertMessage = GameString.GetString(Message.Common_msg.STORAGE_ALERT_LIMIT);
					GameUI.Instance.ShowConfirmPanel(alertMessage, () => GameUI.Instance.ShowExpandBuildingStorage(), () => {});
				}
			} else if(buildingModel.HasShippingSkill()) {
				var alertMessage = GameString.GetString(Message.Common_msg.STORAGE_ALERT_SHIPPING);
				GameUI.Instance.ShowConfirmPanel(alertMessage, onOk, () => {});
			} else if(buildingModel.abilities.OfType<AutoCollectOtherBuildingAbilityModel>().Any()) {
				var alertMessage = GameString.GetString(Message.Common_msg.AUTO_COLLECT_ABILITY_STORAGE_ALERT);
				GameUI.Instance.ShowConfirmPanel(alertMessage, onOk, () => {});
			} else if(buildingModel.IsCoinSupplier()) {
				var message = GameString.GetString(Message.Common_msg.STORAGE_ALERT_COIN);
				GameUI.Instance.ShowConfirmPanel(message, onOk, () => {});
			} else if(buildingModel.IsProductSupplier() || buildingModel.HasGenerateItem()) {
				var message = GameString.GetString(Message.Common_msg.STORAGE_ALERT_ITEM);
				GameUI.Instance.ShowConfirmPanel(message, onOk, () => {});
			} else if(buildingModel.HasActiveSkill()) {
				var message = GameString.GetString(Message.Common_msg.STORAGE_ALERT_ACTIVE_SKILL);
				GameUI.Instance.ShowConfirmPanel(message, onOk, () => { });
			} else if(buildingModel.isMiningFever) {
				var message = GameString.GetString(Message.Common_msg.MINING_FEVER_STORAGE);
				GameUI.Instance.ShowConfirmPanel(message, onOk, () => { });
			} else {
				onOk();
			}
		}
        
        /// <summary>
        /// 効果があるかどうか
        /// </summary>
        public bool IsValidEffectArea () {
			var range = model.effectRange;
            return (int)range.x > 0 || (int)model.effectRange.y > 0;
		}
        
        /// <summary>
        /// 効果範囲表示 生成
        /// </summary>
        public void CreateEffectAreaPlane() {
            //フレンドの家なら戻る
            if(Session.current.isFriendView) {
                return;
            }
            if(m_effectRectPlane == null) {
            	m_effectRectPlane = ((GameObject)Instantiate(Resources.Load("Common/FieldRangeEffect"))).GetComponent<FieldRangeEffect>();
			}
			// A positive people value gives GOOD with the up colour, a negative one BAD with the
			// down colour, zero NEUTRAL with the neutral colour.
			FieldRangeEffect.Type type = model.GetPeople() != 0 ? (model.GetPeople() >= 0 ? FieldRangeEffect.Type.GOOD : FieldRangeEffect.Type.BAD) : FieldRangeEffect.Type.NEUTRAL;
			// The colour follows the same sign rule: a people value of 0 takes NeutralEffectColor,
			// 5 takes UpEffectColor and -2 takes DownEffectColor.
			Color color = model.GetPeople() >= 0 ? (model.GetPeople() == 0 ? facade.buildingParameters.color.NeutralEffectColor : facade.buildingParameters.color.UpEffectColor) : facade.buildingParameters.color.DownEffectColor;
			m_effectRectPlane.Setup((RectArea)BuildingGeometryExtensions.GetEffectArea(m_model), color, type);
			m_effectRectPlane.UpdateRect((RectArea)BuildingGeometryExtensions.GetEffectArea(m_model), BuildingGeometryExtensions.GetArea(m_model));
        }
        
        /// <summary>
        /// 効果範囲表示 削除
        /// </summary>
        public void DestroyEffectAreaPlane() {
            if(m_effectRectPlane == null) {
            	return;
			}
			Destroy(m_effectRectPlane.gameObject);
			m_effectRectPlane = null;
        }

        /// <summary>
        /// Show and Hide pair Unlock and Lock on the model's visibility lock. Calls should stay
        /// balanced.
        /// </summary>
        public void Show() {
			if(buildingModel != null) {
				buildingModel.visibilityLock.Unlock();
			}
			balloonRoot.gameObject.SetActive(true);
		}

		/// <summary>
		/// Shows the building with its hp; this version draws no hp of its own, so this is Show.
		/// </summary>
		public void Show(HPEffect effect) {
			Show();
		}

		/// <summary>
		/// What skill effects and coins take a building by (PvPEventEffectState): the building
		/// itself, and its object.
		/// </summary>
		public Building modelRef { get { return this; } }
		public GameObject buildObj { get { return gameObject; } }

		/// <summary>
		/// True once the building's object has been destroyed.
		/// </summary>
		public bool destroyed { get { return !this; } }

		/// <summary>
		/// Builds a new list on every access by collecting each segment from the sprite controller.
		/// </summary>
		public List<SpriteSegment> spriteSegments {
			get {
				var segments = new List<SpriteSegment>();
				sprite.EachSegment(segments.Add);
				return segments;
			}
		}

		public void Hide() {
			if(buildingModel != null) {
				buildingModel.visibilityLock.Lock();
			}
			balloonRoot.gameObject.SetActive(false);
		}

        /// <summary>
        /// Returns null when no session user has the owner's id.
        /// </summary>
        public UserModel SearchOwnerUserModel() {
            return Session.current.allUsers.FirstOrDefault(u => {
                return buildingModel.user.id == u.id;
            });
        }

		/// <summary>
		/// Asks the model to emit a NONE event with no payload. When the model raises OnEvent for
		/// it, the event reaches handlers through HandleEvent and the queue.
		/// </summary>
		public void Emit() {
			if(buildingModel != null) {
				buildingModel.Emit(BuildingModel.EventType.NONE, null);
			}
		}
	}
}
