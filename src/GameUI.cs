/*
 * Drives the in-game HUD as a single panel. It opens dialogs and panels through the panel manager,
 * builds the action buttons for the selected building, runs the buyout branch selection and the
 * storage fly-away animation, and animates the population and gold readouts. Each distinct
 * GameUIElement behaviour gets one VisibilityController, and LateUpdate applies that controller's
 * result to every element with the same behaviour. The nested GameUIState classes form a
 * light-weight state machine: a state locks the controllers of the behaviours it lists when
 * entered and unlocks them when left, so View, Modify, BuyoutSelect and the others decide what is
 * hidden. Awake has to run before most calls, because it fills the element arrays and sets
 * Instance, which the states and many callbacks read.
 */
#define ERROR_LOG_ENABLED
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core;
using President;
using President.ViewModels;
using President.Models.Defs;
using President.Game;
using President.Grid;
using President.Tweening;
using Panels = President.Panels;
using Error = President.Error;
using TimeProvider = President.TimeProvider;
using LightWeightStateExtensions = President.LightWeightStateExtensions;
using President.Models;
using Assets.Game.Scripts.System.UI;
using Models = President.Models;
using President.Models.Apis;
using Views = President.Views;
using Binders = President.Binders;
using Tutorial = President.Tutorial;
using App = President.App;
using TalkChara = President.TalkChara;

public partial class GameUI : Panel, IHasStateHolder {
	/// <summary>
	/// ビューモデル
	/// </summary>
	BuyoutWindowViewModel m_buyoutWindowViewModel;

	#region ExternalEvents
	/// <summary>
	/// ShowShipping, ShowMarket and ShowInfoWindow raise these events. This class only forwards the
	/// arguments and leaves the handling to subscribers.
	/// </summary>
	public event Action<BuildingModel> OnShipping;
	public event Action<BuildingModel> OnMarket;
	public event Action<UserModel, President.Grid.Building> OnInfoWindow;
	/// <summary>
	/// Raised whenever the birthday flow ends: on closing the description, closing the input panel,
	/// closing the confirmation, or after a successful save.
	/// </summary>
	public event Action OnBirthFinished;
	#endregion

	#region Fields
	/// <summary>
	/// 表示待ちの建設デフ
	/// </summary>
	BuildingDef m_scheduledBuilding;
	/// <summary>
	/// 表示待ちのアイテム
	/// </summary>
	IStoreDef m_scheduledItem;
	/// <summary>
	/// 表示待ちのカテゴリー
	/// </summary>
	StoreCategoryGroupDef m_scheduledCategory;
	/// <summary>
	/// 表示待ちのガチャルーレットの表示
	/// </summary>
	int? m_scheduledGacha;
	/// <summary>
	/// 表示待ちのページインデックス
	/// </summary>
	int? m_scheduledMenuIndex;

	/// <summary>
	/// Optional. ShowThankYou returns early when it is not assigned.
	/// </summary>
	[SerializeField]
	protected ThankYou m_thankYou;

	/// <summary>
	/// Returned only through the IHasStateHolder interface. ShowInformationButtons checks its state
	/// for BuyoutSelectState.
	/// </summary>
	StateHolder m_stateHolder = new StateHolder();

	/// <summary>
	/// Set in Awake. Nested states and panel callbacks reach the HUD through it, so it stays unset
	/// until the HUD's Awake has run.
	/// </summary>
	public static GameUI Instance;
	public GameObject BuyGrid;
	/// <summary>
	/// ToggleVisibility hides this button with tempHide while the HUD is locked and brings it back
	/// with restore. Several boost dialogs also call restore when cancelled.
	/// </summary>
	public ConstructButtons ConstructButton;
	/// <summary>
	/// The StorageButton property chooses between this button and MultiStorageButton from
	/// Session.current.isMulti.
	/// </summary>
	public StorageButtons SingleStorageButton;
	public StorageButtons MultiStorageButton;
	public President.Control.MenuControl MenuButton;
	public ButtonToggle ChatButton;

	/// <summary>
	/// 特殊訪問者に対するアタック要員セレクタ
	/// </summary>
	public AttackerSelector AttackerSelector;
	/// <summary>
	/// アイテムフレームの参照
	/// </summary>
	public GameObject itemFrame;
	[HideInInspector]
	public President.ViewModels.ItemFrameViewModel itemFrameModel;
	/// <summary>
	/// 見る ボタン
	/// </summary>
	public Button ViewButton;
	/// <summary>
	/// 編集 ボタン
	/// </summary>
	[SerializeField]
	private ButtonSmoothToggle BtnBuildingModity;
	/// <summary>
	/// 各種ボタンを制御するアニメコンポーネント
	/// </summary>
	[SerializeField]
	private President.UI.AnimatedButtons InformationButtons;

	[SerializeField]
	PvPEventInfoHeader m_pvpEventInfoHeader;

	/// <summary>
	/// 建設メニューボタン
	/// </summary>
	public GameObject BuildingConstructPanel;

	/// <summary>
	/// 具現化ボタン
	/// </summary>
	/// <remarks>なくすかも</remarks>
	public GameObject ProduceButton;
	/// <summary>
	/// 派遣ボタン
	/// </summary>
	public GameObject BtnStaff;
	/// <summary>
	/// "返し"ボタン
	/// </summary>
	public GameObject BtnReleaseStaff;

	/// <summary>
	/// 経験値バー
	/// </summary>
	public ProgressBar ExpBar;

	/// <summary>
	/// UIを隠すトグルボタン
	/// </summary>
	public ButtonToggle UITabButton;
	/// <summary>
	/// 方向指し示し矢印
	/// </summary>
	public AreaDirectionArrowTab AreaDirectionArrowButton;

	/// <summary>
	/// BEに収まらない（色とか）型をここに入れます
	/// </summary>
	GameUIElement[] m_elements;
	/// <summary>
	/// Holds one controller per distinct behaviour found among m_elements. It is built together
	/// with m_elements in RetrieveAnimatedButtons.
	/// </summary>
	VisibilityController[] m_elementControllers;
	/// <summary>
	/// The lock for the whole HUD. Lock, Unlock and IsLocked go through it, and several dialog
	/// openers refuse to run while it is locked.
	/// </summary>
	Locker m_visibilityLocker;
	#endregion

	/// <summary>
	/// Unity runs the constructor before Awake, so the locker exists even for calls that arrive
	/// before Awake. ToggleVisibility is handed to the locker.
	/// </summary>
	public GameUI() {
		m_visibilityLocker = new Locker(ToggleVisibility).SetLabel ("GameUIVisibility");
	}

	/// <summary>
	/// The interface is implemented explicitly, so the private holder is reachable only through
	/// IHasStateHolder.
	/// </summary>
	IStateHolder IHasStateHolder.GetStateHolder() {
		return m_stateHolder;
	}

	public void ShowNpcPurchase() {
		// The target is the grid's currently selected building, not lastSelectedBuilding as in
		// ShowInformationButtons.
		var target = President.Grid.GridInput.Instance.selectedBuilding;
		// 建設部品から購入する場合は上に積んだ時限建設物の方を購入する
		if( target.buildingModel.toBePromotedAsMaterial )
			target = facade.Retrieve(target.buildingModel.basePromotionModel);
		// Leaves without changing any UI when this user cannot buy the building out.
		if( !target.buildingModel.IsPossibleToBuyout(facade.currentUser) )
			return;

		// The first element tagged BUYOUT_WINDOW hosts the window. Its BindingContext receives the
		// new view model below.
		var buyout = m_elements
			.Where( x => x.behaviour == GameUIElement.Behaviour.BUYOUT_WINDOW )
			.FirstOrDefault();
		// buyoutwindowの表示
		m_buyoutWindowViewModel = new BuyoutWindowViewModel( target.buildingModel,facade.currentUser );
		// Yes starts the buyout, No closes the window, and Left and Right step through the
		// branches. Every handler reads m_buyoutWindowViewModel, so the field must keep pointing
		// at this model while the window is up.
		m_buyoutWindowViewModel.OnYes += StartBuyout;
		m_buyoutWindowViewModel.OnNo += CloseBuyout;
		m_buyoutWindowViewModel.OnLeft += BeforeBranch;
		m_buyoutWindowViewModel.OnRight += AfterBranch;
		buyout.GetComponent<Binders.BindingContext>().viewModel = m_buyoutWindowViewModel;
		// The camera moves to the building and the building is highlighted before
		// BuyoutSelectState is entered. That state's LeaveImpl later removes the highlight from
		// whichever branch is selected at that moment.
		FocusBranch(target.buildingModel);
		LightUpBranch(target.buildingModel);
		BuyoutSelect();
	}

	void StartBuyout() {
		// Price and buyout time come from the view model's current selection. The pay-check result
		// works as a success flag, and on failure it is the reason ShowInsufficient displays.
		var price = m_buyoutWindowViewModel.price;
		var buyoutTime = m_buyoutWindowViewModel.targetBuilding.GetBuyoutTime(facade.currentUser);
		var payable = facade.currentUser.IsPayable(price);
		if( payable ) {
			// With buyoutByUser the user is the target, so no branch is passed. Otherwise the
			// selected branch goes to Buyout. Both calls get the IsBuyout roll and the coin part
			// of the price cast to int.
			if( Session.current.areaSetting.buyoutByUser ){
				var user = facade.currentUser;
				BuyoutStartExtensions.BuyoutByUser(user,m_buyoutWindowViewModel.targetBuilding,IsBuyout(),
										 (int)price.coin,buyoutTime);
			} else {
				BuyoutStartExtensions.Buyout(facade.currentUser,m_buyoutWindowViewModel.targetBuilding,m_buyoutWindowViewModel.selectBranch,
								   IsBuyout(),(int)price.coin,buyoutTime);
			}
			// リザルトへ遷移しないので、CloseBuyoutでViewに戻る
			m_buyoutWindowViewModel.OnNo -= CloseBuyout;

			// OnNo was detached just above so this model's No no longer runs CloseBuyout. View
			// leaves BuyoutSelectState, whose LeaveImpl calls CloseBuyoutWindow and reads
			// selectBranch from the view model, so Dispose has to come after View.
			View();
			m_buyoutWindowViewModel.Dispose();
		} else {
			ShowInsufficient(payable);
		}
	}

	/// <summary>
	/// Same teardown as a successful buyout. It detaches the No handler, returns to the base view
	/// (which unlights the selected branch), and only then disposes the model.
	/// </summary>
	void CloseBuyout() {
		m_buyoutWindowViewModel.OnNo -= CloseBuyout;
		View();
		m_buyoutWindowViewModel.Dispose();
	}

	/// <summary>
	/// Steps the selection one branch back: unlight the old branch, change the index, then light
	/// and focus the new one. SetDirty lets the bound window redraw with the new branch.
	/// </summary>
	void BeforeBranch() {
		LightOffBranch(m_buyoutWindowViewModel.selectBranch);
		m_buyoutWindowViewModel.selectBranchNumber--;
		LightUpBranch(m_buyoutWindowViewModel.selectBranch);
		FocusBranch(m_buyoutWindowViewModel.selectBranch);
		m_buyoutWindowViewModel.SetDirty();
	}

	/// <summary>
	/// Mirror of BeforeBranch that steps the index forward.
	/// </summary>
	void AfterBranch() {
		LightOffBranch(m_buyoutWindowViewModel.selectBranch);
		m_buyoutWindowViewModel.selectBranchNumber++;
		LightUpBranch(m_buyoutWindowViewModel.selectBranch);
		FocusBranch(m_buyoutWindowViewModel.selectBranch);
		m_buyoutWindowViewModel.SetDirty();
	}

	/// <summary>
	/// A branch with no placed President.Grid.Building is ignored by FocusBranch, LightUpBranch and
	/// LightOffBranch.
	/// </summary>
	void FocusBranch(BuildingModel branch) {
		// Finds the placed building whose model is this branch, compared by reference. The first
		// match wins.
		var target = facade.buildings
			.Where( x => x.buildingModel == branch )
			.FirstOrDefault();
		if( target == null )
			return;

		// The camera movement itself belongs to GridCamera. This method only picks the target.
		President.Grid.GridCamera.Instance.MoveTo(target);
	}

	void LightUpBranch(BuildingModel branch) {
		var target = facade.buildings
			.Where( x => x.buildingModel == branch )
			.FirstOrDefault();
		if( target == null )
			return;
		// selected is the highlight flag, which LightOffBranch clears again.
		target.selected = true;
	}

	void LightOffBranch(BuildingModel branch) {
		var target = facade.buildings
			.Where( x => x.buildingModel == branch )
			.FirstOrDefault();
		if( target == null )
			return;
		target.selected = false;
	}

	/// <summary>
	/// Called from BuyoutSelectState.LeaveImpl, so every exit from the buyout selection drops the
	/// highlight on the branch selected at that moment.
	/// </summary>
	void CloseBuyoutWindow() {
		LightOffBranch(m_buyoutWindowViewModel.selectBranch);
	}

	/// <summary>
	/// Returns true whenever FORCE_BUYOUT_SUCCESS is not available. Otherwise a uniform roll in
	/// [0,1] is compared with currentRate read as a percentage. With currentRate 30 the threshold
	/// is 0.3, so about three rolls in ten succeed. A rate of 100 or more always succeeds, and a
	/// rate of 0 succeeds only on a roll of exactly 0.
	/// </summary>
	bool IsBuyout() {
		if( !facade.features[FeatureType.FORCE_BUYOUT_SUCCESS].isAvailable )
			return true;
		if( UnityEngine.Random.Range( 0f, 1f ) <= m_buyoutWindowViewModel.currentRate / 100f )
			return true;
		return false;
	}

	/// <summary>
	/// This accessor and facade below resolve the singleton on every access, so they always follow
	/// the current instance.
	/// </summary>
	protected Views.PanelManager panelManager => Views.PanelManager.Instance;

	private static President.Grid.GridFacade facade => President.Grid.GridFacade.Instance;

	/// <summary>
	/// Adds at most one level-up style button name to show. A building with a promotionContext gets
	/// "upgrade" or "upgrade2". Any other building with a next parameter level gets "levelup" or
	/// "levelup2". The "2" name is chosen when the user can pay, and for promotions also when the
	/// promotion is executable.
	/// </summary>
	void TryShowLevelUpButtons(List<string> show,BuildingModel buildingModel) {
		var prom = buildingModel.promotionContext;
		// 在建所の上昇チェック
		if( prom != null ) {
			// チュートリアル中は途中で上昇を促さない...
			if( Session.current.isPseudo )
				return;
			// プレイヤーレベルが充分でなければ除外
			if( buildingModel.promotionContext.promotion.level > facade.currentUser.level )
				return;
			// Example: an executable promotion with enough funds gives "upgrade2". If either check
			// fails, the plain "upgrade" is added.
			show.Add( !prom.executable || !facade.currentUser.IsPayable(prom.promotion) ? "upgrade" : "upgrade2" );
		} else {
			// 本部建築物はマルチプレイ時は除外
			var isHeadInMulti = buildingModel.IsHead() &&
				(Session.current.isMulti && !Session.current.isTeamMulti);
			// GetNext returning null means there is no further level, so no button is added.
			var nextParam = BuildingParameterExtensions.GetNext( buildingModel.buildingParam );
			// Head buildings are skipped only in non-team multiplay. Nothing is offered in pseudo
			// sessions.
			if( nextParam != null && !isHeadInMulti && !Session.current.isPseudo ) {
				show.Add( !facade.currentUser.IsPayable(nextParam.levelUpPrice) ? "levelup" : "levelup2" );
			}
		}
	}

	/// <summary>
	/// 情報ボタンを表示する
	/// </summary>
	public void ShowInformationButtons() {
		// Works on lastSelectedBuilding. A null or non-actual building shows nothing and leaves
		// the current buttons as they are.
		President.Grid.Building building = President.Grid.GridInput.Instance.lastSelectedBuilding;
		if( building == null || building.isNotActualBuilding )
			return;

		// 建設資材の場合はその上に積まれている
		// 時限型建設物に変更する
		if( building.buildingModel.toBePromotedAsMaterial )
			building = facade.Retrieve(building.buildingModel.basePromotionModel);

		// 買収選択中だった場合は戻す
		if( m_stateHolder.state is BuyoutSelectState )
			View();

		// For a waterway that its parent reports as not removable, the reason is logged and an
		// error sound plays. The method then carries on and still builds the buttons.
		if(building.buildingModel.isWaterway){
			var res = building.buildingModel.parent.IsRemovable(building.buildingModel);
			if(!res){
				Singleton<AlertLog>.Current.AddMessage(res.GetMsg());
				Singleton<SoundManager>.Instance.PlaySE("003_tap_error",-1.0f, 0.0f, false);
			}
		}

		// 賭けへ参加中は特に何もできない
		if( Session.current.isBet ) {
			// During a bet the buttons are re-shown with empty lists, which clears any previous
			// set.
			_ShowInformationButtons(Enumerable.Empty<string>(),Enumerable.Empty<string>());
			return;
		}

		// show holds the button names to display and disable the names to grey out. Both go to
		// InformationButtons.Set as arrays.
		var show = new List<string>();
		var disable = new List<string>();

		// 賭けに負けてたらCOINボタン表示はなし
		bool betLose = false;
		// Material buildings and friend views add nothing to show here. The disable rules further
		// down still run for them.
		if(building.buildingModel.toBePromotedAsMaterial){
		} else if( facade.session.isFriendView ) {
			// 従来の訪問ビューでは当建築物について何もできないので非表示
		} else if( Session.current.isLayouting ) {
			// 自分の建築物でレイアウト変更中のみの操作
			if( building.buildingModel.user.IsSameUser(facade.currentUser) ) {
				// While layouting, only the owner gets move and storage. Feature flags and pseudo
				// sessions are checked at the end, not here.
				if( building.buildingModel.def.isMoveable || building.pretendMoveable )
					show.Add("move");
				if( building.buildingModel.def.isStorable )
					show.Add("storage");
			}
		} else {
			if( building.buildingModel.user.IsSameUser(facade.currentUser) ) {
				// 自分の場合は
				if( building.buildingModel.toBePromoted ) {
					// 建設部品上
					if( !building.buildingModel.isPromotionCompletable )
						show.Add("complete");
					if( building.buildingModel.def.isMoveable || building.pretendMoveable )
						show.Add("move");
				} else if( building.buildingModel.completed ) {
					// 建設完了している建築物

					// 成長量の定義の有無にかかわらず
					if( building.buildingModel.isBoostItem ) {
						show.Add("full");
					}

					// 移動可能な場合、
					if( building.buildingModel.def.isMoveable || building.pretendMoveable ) {
						show.Add("move");
					}
					// Storage is offered on completed buildings only once the BTN_EDIT GUI element
					// is unlocked for the user.
					if( building.buildingModel.def.isStorable && UnlockExtensions.IsUnlockGUIElement(facade.currentUser, GameUIElement.Behaviour.BTN_EDIT ) ) {
						show.Add("storage");
					}
					// The level-up check comes last, so its button follows full, move and storage
					// in the list.
					TryShowLevelUpButtons(show,building.buildingModel);
				} else {
					// An own building still under construction offers complete and, if it can
					// move, move.
					show.AddRange(new string[] { "complete"});
					if( building.buildingModel.def.isMoveable || building.pretendMoveable ) {
						show.Add("move");
					}
				}
			} else if( building.buildingModel.user.IsSameTeam(facade.currentUser) ) {
				// A teammate's completed building offers full for boost items. For shared defs not
				// under promotion, it also gets the same level-up logic as the user's own
				// buildings.
				if( building.buildingModel.completed ) {
					if( building.buildingModel.isBoostItem ) {
						show.Add("full");
					}
					// 共有物の場合は、バディ時にもレベルアップさせる機能が使える
					if( building.buildingModel.def.shared && !building.buildingModel.toBePromoted ) {
						TryShowLevelUpButtons(show,building.buildingModel);
					}
				}
			} else {
				// NPCではなく、召喚ではないことを確認
				if( !building.model.def.isReleasable ) {
					// 外部訪問の場合、買収ボタンのみ
					if(Session.current.isMulti){
						// In team multiplay, a pretend-moveable building whose owner id is 0 gets
						// the move button.
						if(Session.current.isTeamMulti &&
						   building.pretendMoveable && building.buildingModel.user.id == 0){
							show.Add("move");
						}
						// If there is no earlier buyout of this building, buyout is offered.
						// Otherwise buying says whether the current user already takes part. With
						// buyoutByUser that means owning any session buyout. Without it, one of
						// the user's buyout suppliers must be owned by that latest buyout.
						var buyoutModel = Session.current.buyouts.GetLatestBuyoutModel(building.buildingModel);
						if( buyoutModel == null){
							show.Add("buyout");
						}else{
							var buying = Session.current.areaSetting.buyoutByUser ?
								Session.current.buyouts.Any(x => x.IsOwned(facade.currentUser)) :
								facade.currentUser.buildings.buyoutSuppliers[facade.currentUser].Any(x => buyoutModel.IsOwned(x) );
							if ( !buying ) {
								show.Add("buyout");
							}
							else {
								// A user who is already buying sees stop instead. betLose then
								// keeps the buttons enabled when the building is under buyout
								// further down.
								show.Add("stop");
								betLose = true;
							}
						}
					}
					// アップグレードボタンはDES依存しない
					if( building.buildingModel.IsUpgradeable(facade.currentUser) )
						show.Add("upgrade");
				} else {
					show.AddRange(new string[] { string.Empty});
				}
			}
		}

		// From here on, the rules only add to disable, so a name can be both shown and greyed out.
		// disable can hold the same name twice, for example full when the building is neither
		// boostable nor has enough resources.
		if( !building.isMoveable && !building.pretendMoveable ) {
			disable.AddRange(new string[] { "move"});
		}
		if( !building.buildingModel.IsPossibleToBuyout(facade.currentUser) ) {
			disable.Add("buyout");
		}

		// ここから（建物アニメーション的な意味で）完了前で
		// もないと選択できない機能
		if( !building.buildingModel.isBoostable ) {
			disable.Add("full");
		}
		if( !building.buildingModel.hasEnoughResource ) {
			disable.Add("full");
		}
		if(!building.buildingModel.IsStorable(facade.currentUser)){
			disable.Add("storage");
		}
		// 施設が壊れていたらコイン機能を止める
		if( building.buildingModel.IsBrokenRestore( false ) ) {
			// IsBrokenRestore(false) only greys out upgrade, while IsBrokenRestore(true) below
			// empties show completely.
			disable.Add("upgrade");
		}
		// 施設によって最優先表示のイベントが発生している場合は、どの操作も選べないようにする
		if( building.buildingModel.hasHappeningEffect ) {
			show.Clear();
		}
		if( building.buildingModel.IsBrokenRestore( true ) ) {
			show.Clear();
		}
		// While the building is targeted or being bought out, and the user is not the one buying
		// it, disable is pointed at the show list itself, so every shown button is greyed out.
		if(Session.current.buyouts.IsTargeting(building.buildingModel) || Session.current.buyouts.IsBuyouting(building.buildingModel)){
			if(!betLose){
				disable = show;
			}
		}

		// Feature flags are checked last and only add to disable, so a disabled feature greys its
		// button out whatever the rules above decided.
		var features = President.Grid.GridFacade.Instance.features;
		// 拡張系
		if( !features[FeatureType.MOVE_BUILDING] )
			disable.Add("move");
		if( !features[FeatureType.CANCEL_COMPLETE_BUILDING] )
			disable.Add("stop");
		// Pseudo sessions also disable storage, full and complete, whatever the feature flags say.
		if( !features[FeatureType.STORAGE_BUILDING] || Session.current.isPseudo )
			disable.Add("storage");
		if( !features[FeatureType.SHORTAGE_COLLECT] || Session.current.isPseudo ){
			disable.Add("full");
		}
		if( !features[FeatureType.COMPLETE_BUILDING] || Session.current.isPseudo ){
			disable.Add("complete");
		}
		// Both level-up names are disabled, because TryShowLevelUpButtons may have added either
		// one.
		if( !features[FeatureType.LEVELUP_BUILDING] ) {
			disable.Add("levelup");
			disable.Add("levelup2");
		}

		_ShowInformationButtons(show,disable);
	}

	/// <summary>
	/// The new set is applied only after the current buttons finish hiding, so a quick reselect
	/// swaps sets instead of overlapping them. The lists are copied to arrays inside the callback,
	/// when it runs.
	/// </summary>
	void _ShowInformationButtons(IEnumerable<string> show,IEnumerable<string> disabled) {
		InformationButtons.AfterHide( () => {
			InformationButtons.Set(show.ToArray(),disabled.ToArray());
			InformationButtons.Show();
		} );
	}

	/// <summary>
	/// 情報ボタンを閉じる
	/// </summary>
	public void HideInformationButtons() {
		InformationButtons.Hide();
	}

	/// <summary>
	/// This and the four Schedule methods below only store a request. Nothing opens until
	/// ShowBuild, which uses at most one of them.
	/// </summary>
	public void ScheduleShowBuilding( BuildingDef building ) {
		m_scheduledBuilding = building;
	}

	public void ScheduleShowItem( IStoreDef item ) {
		m_scheduledItem = item;
	}

	public void ScheduleStoreCategory( StoreCategoryGroupDef category ) {
		m_scheduledCategory = category;
	}

	public void ScheduleShowGacha( int gachaId ) {
		m_scheduledGacha = gachaId;
	}

	public void ScheduleShowIndex( int index ) {
		m_scheduledMenuIndex = index;
	}

	/// <summary>
	/// 建設メニューを表示
	/// </summary>
	/// <returns></returns>
	public PanelBuild ShowBuild() {
		// The panel is shown first, and the scheduled target is applied in its PanelShowing event.
		// Only the first non-null request, in the order building, item, category, gacha, menu
		// index, is used and cleared; the others stay stored for the next ShowBuild. Each value is
		// copied to a local before its field is cleared, because the handler runs later.
		var panel = panelManager.Show<PanelBuild>( "BuildPanel" );
		if( m_scheduledBuilding != null ) {
			var building = m_scheduledBuilding;
			panel.PanelShowing += () => {
				panel.ShowBuilding( building );
			};
			m_scheduledBuilding = null;
		} else if( m_scheduledItem != null ) {
			var item = m_scheduledItem;
			panel.PanelShowing += () => {
				panel.ShowBuilding( item );
			};
			m_scheduledItem = null;
		} else if( m_scheduledCategory != null ) {
			var category = m_scheduledCategory;
			panel.PanelShowing += () => {
				// Event categories use DontWaitShowCategory. Other categories go through
				// ShowBuilding, like buildings and items.
				if( category.type == CategoryType.EVENT ) {
					panel.DontWaitShowCategory( category );
				} else {
					panel.ShowBuilding( category );
				}
			};
			m_scheduledCategory = null;
		} else if( m_scheduledGacha != null ) {
			var id = m_scheduledGacha.Value;
			panel.PanelShowing += () => {
				panel.ShowGacha( id );
			};
			m_scheduledGacha = null;
		} else if( m_scheduledMenuIndex != null ) {
			var index = m_scheduledMenuIndex.Value;
			panel.PanelShowing += () => {
				panel.ShowIndex( index );
			};
			m_scheduledMenuIndex = null;
		}
		return panel;
	}

	/// <summary>
	/// ショップへの入口:イベント用ボタンから表示される場合を除く
	/// </summary>
	/// <returns></returns>
	public Panel ShowEvent() {
		return panelManager.Show<Panel>( "EventPanel" );
	}

	/// <summary>
	/// プレゼント:　あいこにあるプレゼントメニュー？
	/// </summary>
	/// <returns></returns>
	public PanelPresent ShowPresent() {
		return panelManager.Show<PanelPresent>( "PresentPanel" );
	}

	/// <summary>
	/// 大図鑑
	/// </summary>
	/// <returns></returns>
	public PanelPictureBook ShowPictureBook() {
		return panelManager.Show<PanelPictureBook>("PictureBookPanel");
	}

	/// <summary>
	/// 倉庫を表示する
	/// </summary>
	/// <returns></returns>
	public BasicPanel ShowStorage() {
		return panelManager.Show<BasicPanel>( "StoragePanel" );
	}

	/// <summary>
	/// デッキ
	/// </summary>
	/// <returns></returns>
	public BasicPanel ShowDeck() {
		return panelManager.Show<BasicPanel>( "DeckPanel" );
	}

	/// <summary>
	/// デッキ選択
	/// </summary>
	/// <returns></returns>
	public BasicPanel ShowSelectDeck(){
		return panelManager.Show<BasicPanel>("DeckSelectPanel");
	}

	/// <summary>
	/// Login Bonusを表示する
	/// </summary>
	/// <param name="lb"></param>
	/// <returns></returns>
	public PanelLoginBonus ShowLoginBonus( LoginBonusModel lb ) {
		var panel = panelManager.Show<PanelLoginBonus>( "LoginBonusPanel" );
		panel.Setup( new LoginBonusViewModel( lb ) );
		return panel;
	}

	public PanelExtendDirectionSelect ShowExtendDirectionSelect(){
		return panelManager.Show<PanelExtendDirectionSelect>("ExtendDirectionSelectPanel");
	}

	/// <summary>
	/// 場所不明
	/// </summary>
	/// <returns></returns>
	public PanelMission ShowQuest() {
		return ShowQuest( null );
	}

	/// <summary>
	/// ミッションパネルを表示(個別指定)
	/// </summary>
	/// <param name="model"></param>
	/// <returns></returns>
	public PanelMission ShowQuest( MissionModel model ) {
		return panelManager.Show<PanelMission>( "MissionPanel" );
	}

	public void ShowShipping( BuildingModel model ) {
		OnShipping.SafeInvoke( model );
	}

	public void ShowMarket( BuildingModel model ) {
		OnMarket.SafeInvoke( model );
	}

	public void ShowInfoWindow( UserModel user,President.Grid.Building model ) {
		OnInfoWindow.SafeInvoke( user,model );
	}

	public PanelGeneralConfirm ShowUsedGoldForItemConfirm( ViewModel vm ) {
		return panelManager.Show<PanelGeneralConfirm>( "ConfirmUsedGoldForItemPanel", vm );

	}

	/// <summary>
	/// 加速確認ウィンドウを呼び出す
	/// </summary>
	public void ShowBoostCoin() {
		// Returns silently while the HUD is locked, during a tutorial, or when the USE_GOLD
		// feature is unavailable.
		if( IsLocked() )
			return;

		// チュートリアル中は保護
		if( Tutorial.TutorialController.Instance.processing )
			return;
		if( !President.Grid.GridFacade.Instance.features[FeatureType.USE_GOLD].isAvailable )
			return;
		Views.PanelManager.Instance.Show<PanelConfirmBoostAll>( "ConfirmBoostAllBuildingPanel",p => {
			p.OnOk += () => {
				// A boost-all action worth zero coins or less shows the coin-supplier error
				// instead of boosting.
				if(p.boostAllAction.coin <= 0){
					var message = GameString.GetString(Message.Common_msg.BUILDING_ERROR_FAILED_BY_COINSUPPLYER);
					Instance.ShowAlertDialog( message,() => {} );
				}else{
					President.Grid.Building.BoostAllCoin(p.boostAllAction);
				}
			};
			// Cancel brings the construct button back with restore.
			p.OnCancel += () => { Instance.ConstructButton.restore();};
		} );
	}

	/// <summary>
	/// 指定されたパネルを表示する
	/// </summary>
	public PanelBuild ShowExchangeCash() {
		if( Tutorial.TutorialController.Instance.processing )
			return null;
		if( !President.Grid.GridFacade.Instance.features[FeatureType.USE_GOLD].isAvailable )
			return null;

		// An open BuildPanel is reused and switched to its gold page instead of opening a second
		// one. Otherwise a new BuildPanel is opened and switched to gold in its init callback.
		// Both paths return null when the tutorial or USE_GOLD checks above refuse.
		if( panelManager.HasPanel( "BuildPanel" ) ) {
			var p = panelManager.GetPanel( "BuildPanel" ) as PanelBuild;
			p.ShowGold();
			return p;
		}

		return panelManager.Show<PanelBuild>( "BuildPanel",p => {
			p.ShowGold();
		} );
	}

	/// <summary>
	/// 買収結果パネルを表示する
	/// </summary>
	/// <returns>The buyout result.</returns>
	/// <param name="model">Model.</param>
	/// <param name="buyout">買収時は<c>true</c>、購入時は<c>false</c>を設定してください。</param>
	public PanelBuyoutResult ShowBuyoutResult( BuyoutViewModel model,bool buyout ) {
		return panelManager.Show<PanelBuyoutResult>( "BuyoutResultPanel",p => {
			p.isBuyout = buyout;
			p.GetComponent<Binders.BindingContext>().SetViewModel( model );
		} );
	}

	/// <summary>
	/// システムの「レベルアップを通知する」
	/// </summary>
	public PlayerLevelupPanel ShowPlayerLevelup( LevelDef level,TalkChara.Character chara ) {
		var model = new Assets.President.ViewModels.PlayerLevelupViewModel( level );
		var panel = panelManager.Show<PlayerLevelupPanel>( "PlayerLevelupPanel",model );
		panel.Setup( model,chara );
		return panel;
	}

	/// <summary>
	/// 絶叫をルートとしたレベルアップ通知(汎用)
	/// </summary>
	public HappeningCompletePanel ShowHappeningComplete( HappeningModel happening,AssetHolder titleLogoAsset,Texture2D imageTex ) {
		var model = new Assets.President.ViewModels.HappeningCompleteViewModel( happening );
		var panel = panelManager.Show<HappeningCompletePanel>( "HappeningCompletePanel",model );
		// Passes null for the bonus list, whereas ShowHuntComplete fills the same panel with its
		// own rewards and bonus.
		panel.Setup( happening.rewards,null,titleLogoAsset,imageTex );
		return panel;
	}

	/// <summary>
	/// 狩イベント終了通知に際して
	/// </summary>
	public HappeningCompletePanel ShowHuntComplete( List<Reward> rewards,List<int> bonus,AssetHolder titleLogoAsset,Texture2D imageTex ) {
		var panel = panelManager.Show<HappeningCompletePanel>( "HappeningCompletePanel" );
		panel.Setup( rewards,bonus,titleLogoAsset,imageTex );
		return panel;
	}

	/// <summary>
	/// 加速確認ウィンドウを呼び出す
	/// </summary>
	public PanelConfirmBoostBuilding ConfirmBoostBuilding() {
		if( IsLocked() )
			return null;

		// Returns null without a panel when the HUD is locked or nothing is selected. A material
		// building is swapped for the timed building stacked on it, as in ShowNpcPurchase.
		var building = GridInput.Instance.lastSelectedBuilding;
		if( building == null )
			return null;

		// 建設部品から購入する場合は上に積んだ時限建設物の方を購入する
		if( building.buildingModel.toBePromotedAsMaterial )
			building = GridFacade.Instance.Retrieve(building.buildingModel.basePromotionModel);

		return panelManager.Show<PanelConfirmBoostBuilding>( "ConfirmBoostBuildingPanel",p => {

			p.SetBuildingData( building );
			p.OnOk += () => {
				// OK finishes a promotion in progress with PromoteCompleteNow, and any other
				// building with CompleteNow.
				if(building.buildingModel.toBePromoted)
					building.PromoteCompleteNow();
				else
					building.CompleteNow();
			};
			// The ticket button is active only when the user holds at least one TICKET item and no
			// tutorial is running. The other boost dialogs use the same check.
			var message = false;
			//チケットがあるかどうか
			message = facade.currentUser.items.tickets[ItemDef.TYPE.TICKET].Any();

			p.SetActibeTicketButton(message && !Tutorial.TutorialController.Instance.processing);
			p.OnUseTicket += () => {
				// Choosing a ticket opens ShowUseTicket for the same building.
				Instance.ShowUseTicket(building);
			};
		} );
	}

	/// <summary>
	/// チケットの利用確認パネルを表示する
	/// </summary>
	/// <returns>The use ticket.</returns>
	public BasicPanel ShowUseTicket(DateTime finishedAt,Action<List<ItemModel>> onOk,Action onCancel ) {
		// Generic variant: it applies nothing itself and hands a one-item list with the chosen
		// ticket to onOk. With no ticket selected, OK does nothing and the panel stays open.
		// Cancel calls onCancel; a close request only hides the panel.
		var viewModel = new UseTicketViewModel(facade.loginUser,finishedAt);
		var panel = panelManager.Show<BasicPanel>( "UseTicketPanel",viewModel );
		panel.GetComponent<Binders.BindingContext>().SetViewModel(viewModel);
		viewModel.OnOk += () => {
			var selectedItem = viewModel.selectedItem.ticket;
			if( selectedItem == null )
				return;

			// チケットを渡す
			var items = new List<ItemModel>();
			// Exactly one unit of the selected ticket item is passed on.
			var item = new ItemModel(selectedItem.Item,1);
			items.Add( item );

			onOk.SafeInvoke( items );
			panel.Hide();
		};
		viewModel.OnSelect += () => {};
		viewModel.OnCancel += () => {
			onCancel.SafeInvoke();
			panel.Hide();
		};
		
		viewModel.OnRequestClose += () => {
			panel.Hide();
		};
		
		return panel;
	}

	/// <summary>
	/// チケットの利用確認パネルを表示する
	/// </summary>
	/// <returns>The use ticket.</returns>
	/// <param name="building">Building.</param>
	public BasicPanel ShowUseTicket( President.Grid.Building building, bool isSkillBoost = false ) {
		// Building variant. OK applies one unit of the chosen ticket to the first timer that
		// applies: skill boost when requested, then promotion, then construction, and for finished
		// buildings item production, item generation or coin, in that order. A finished building
		// with none of these gets nothing, but the panel still hides.
		var viewModel = new UseTicketViewModel(facade.loginUser,building);
		viewModel.isSkillBoost = isSkillBoost;
		var panel = panelManager.Show<BasicPanel>( "UseTicketPanel",viewModel );
		panel.GetComponent<Binders.BindingContext>().SetViewModel(viewModel);
		viewModel.OnOk += () => {
			var selectedItem = viewModel.selectedItem.ticket;
			if( selectedItem == null )
				return;

			// チケットを渡す
			var items = new List<ItemModel>();
			var item = new ItemModel(selectedItem.Item,1);
			items.Add( item );

			// スキル加速
			if(isSkillBoost) {
				building.FasterActiveSkill( items );
				panel.Hide();
				return;
			}
			if( building.buildingModel.toBePromoted ) {
				// 改築時加速
				building.FasterPromoteTime( items );
			} else if( !building.buildingModel.completed ) {
				// 建設時加速
				building.FasterCompleteTime( items );
			} else {
				if( building.buildingModel.HasProductItem() )
					building.FasterProduct( items );
				else if( building.buildingModel.HasGenerateItem() )
					building.FasterCollectItem( items );
				else if( building.buildingModel.CanProduceCoin() )
					building.FasterCoin( items );
			}
			panel.Hide();
		};
		viewModel.OnSelect += () => {};
		viewModel.OnCancel += () => {
			panel.Hide();
		};
		
		viewModel.OnRequestClose += () => {
			panel.Hide();
		};
		
		return panel;
	}

	/// <summary>
	/// For a building sitting in storage. An unsellable model returns without a panel, and the
	/// panel is flagged as storage, unlike the grid sale path below.
	/// </summary>
	public void ConfirmSellStorageBuilding(BuildingModel model, Action yesAction, Action noAction) {
		if(!model.isSellable) return;
		
		var panel = panelManager.Show<ConfirmSellBuildingPanel>("BuildingSellConfirmPanel");
		panel.SetModel(model);
		panel.SetStorage(true);
		panel.SetAction(yesAction, noAction);
		HideInformationButtons();
	}

	/// <summary>
	/// 建物売却前の確認ポップアップ
	/// </summary>
	public void ConfirmSellBuilding() {
		// Ends here when the HUD is locked or nothing is selected. The sale itself, building.Sale,
		// runs only as the panel's yes action.
		if( IsLocked() )
			return;

		// 編集から情報を開くので、GridInputから
		var building = GridInput.Instance.lastSelectedBuilding;
		if( !building )
			return;
		ConfirmSellBuilding( building,() => building.Sale(),null );
	}

	/// <summary>
	/// 建物売却前の確認ポップアップ
	/// </summary>
	public void ConfirmSellBuilding( President.Grid.Building building,Action yesAction,Action noAction ) {
		// The removability result is tested as a bool, and its message is logged when removal is
		// refused. A removable but unsellable building returns silently. Before the panel shows,
		// the info buttons are hidden and the building's tint is reset to white.
		var result = facade.IsRemovable( building );
		if( result ) {
			if( !building.isSellable )
				return;

			var panel = panelManager.Show<ConfirmSellBuildingPanel>( "BuildingSellConfirmPanel" );
			panel.SetModel( building.buildingModel );
			panel.SetStorage( false );
			panel.SetAction( yesAction,noAction );
			HideInformationButtons();
			building.color = UnityEngine.Color.white;
		} else {
			Singleton<AlertLog>.Current.AddMessage( result.GetMsg() );
		}
	}

	/// <summary>
	/// アラートビュー
	/// </summary>
	/// <returns>The alert dialog.</returns>
	public PanelGeneralAlert ShowAlertDialog( Error error,Action onOk ) {
		return ShowAlertDialog( error.message,onOk );
	}

	/// <summary>
	/// アラートビュー
	/// </summary>
	/// <returns>The alert dialog.</returns>
	/// <param name="message">Message.</param>
	public PanelGeneralAlert ShowAlertDialog( string message,Action onOk ) {
		return panelManager.Show<PanelGeneralAlert>( "GeneralAlertPanel",p => {
			p.message = message;
			p.OnOk += onOk;
		} );
	}

	/// <summary>
	/// プレゼント受取及び配置ダイアログビュー
	/// </summary>
	/// <param name="message"></param>
	/// <param name="onOk"></param>
	/// <param name="onBuildImmediately"></param>
	/// <returns></returns>
	public PanelPresentConfirm ShowPresentDialog(string message,Action onOk,Action onBuildImmediately,bool buildable){
		return panelManager.Show<PanelPresentConfirm>("PresentConfirmPanel",p => {
			p.message = message;
			p.OnOk += onOk;
			p.OnBuildImmediately += onBuildImmediately;
			p.SetButton(buildable);
		});
	}
	/// <summary>
	/// 建設前の取消ウィンドウを呼び出す
	/// </summary>
	public ConfirmCancelBuildingPanel ConfirmCancelBuilding() {
		return panelManager.Show<ConfirmCancelBuildingPanel>( "BuildingCancelConfirmPanel",p => {
			p.isCancelMode = true;
		} );
	}

	/// <summary>
	/// The message is formatted with the area name. The cost is def.point, and the balance shown is
	/// the session user's battlePoint, not gold.
	/// </summary>
	public ConfirmGoldPanel ConfirmAreaRelease( AreaDef def,Action onOk,Action onCancel ) {
		var panel = panelManager.Show<ConfirmGoldPanel>( "ConfirmAreaReleasePanel",p => {
			var message = GameString.GetString( Message.Common_msg.CONFIRM_AREA_RELEASE );
			p.message = string.Format( message,def.name );
			p.goldCost = def.point;
			p.currentGold = Session.current.user.battlePoint;
			p.SetImage( def.logoImage );
			p.OnOk += onOk;
			p.OnCancel += onCancel;
		} );
		return panel;
	}

	/// <summary>
	/// Each view-model event is wrapped in a lambda that calls the given action. A null action
	/// throws when its button fires, so all three must be supplied.
	/// </summary>
	public Panel ShowReviewPanel(string message,Action ok,Action later,Action never){
		var viewModel = new ReviewViewModel();
		viewModel.OnOk += () => ok();
		viewModel.OnLater += () => later();
		viewModel.OnNever += () => never();
		return panelManager.Show<Panel>("ReviewPanel",viewModel);
	}
	/// <summary>
	/// ダイアログビュー
	/// </summary>
	/// <param name="message"></param>
	/// <param name="onOk"></param>
	/// <param name="onNo"></param>
	/// <returns></returns>
	public Panel ShowConfirmPanel( string message,Action onOk,Action onNo ) {
		var panel = panelManager.Show<PanelGeneralConfirm>( "GeneralConfirmPanel",p => {
			p.message = message;
			p.OnOk += onOk;
			p.OnCancel += onNo;
		} );
		return panel;
	}

	/// <summary>
	/// ダイアログビュー
	/// </summary>
	/// <param name="message"></param>
	/// <param name="onYes"></param>
	/// <param name="onNo"></param>
	/// <returns></returns>
	public Panel ShowYesNoPanel( string message,Action onYes,Action onNo ) {
		var panel = panelManager.Show<PanelGeneralConfirm>( "GeneralYesNoPanel",p => {
			p.message = message;
			p.OnOk += onYes;
			p.OnCancel += onNo;
		} );
		return panel;
	}

	/// <summary>
	/// Shows the pay confirm.
	/// </summary>
	public void ShowReleaseBuildingWithGold( President.Grid.Building building,PriceModel price ) {
		// The pay check runs once, while the panel is built. OK therefore either calls
		// ReleaseWithGold or shows the shortage, based on the balance when the panel opened.
		var message = GameString.GetString( Message.Common_msg.CONFIRM_REMOVE_OBJECT );
		message = string.Format( message,building.buildingModel.name );
		panelManager.Show<PanelGeneralConfirm>( "GeneralConfirmPanel",p => {
			p.message = message;
			var payCheck = facade.currentUser.IsPayable(price);
			if( !payCheck )
				p.OnOk += () => {
					ShowInsufficient( payCheck );
				};
			else
				p.OnOk += building.ReleaseWithGold;
		} );
	}

	/// <summary>
	/// ビルドウィンドを表示する
	/// </summary>
	public void ShowBuyGrid( GameObject go ) {

	}

	/// <summary>
	/// ミッション等の会話パート
	/// </summary>
	/// <param name="eventNumber">Event number.</param>
	public void ShowTalk( int eventNumber,Action callback ) {

		// Instructions are looked up by key; eventNumber 3 reads "MISSION_3". callback runs when
		// the tutorial controller reports completion, whatever result it passes.
		var instructions = Tutorial.Instructions.Get( string.Format( "MISSION_{0}",eventNumber ) );
		Tutorial.TutorialController.Instance.ExecuteInstruction( instructions,null,x => {
			callback();
		} );
	}

	/// <summary>
	/// 製造ポップアップ
	/// </summary>
	/// <returns>The produce.</returns>
	/// <param name="rank">Rank.</param>
	/// <param name="building">Building.</param>
	public PanelItem ShowProduce( BuildingDef rank,GameObject building ) {
		return panelManager.Show<PanelItem>( "ProducePanel",p => {
			p.m_BuildingRank = rank;
			p.m_Building = building;
		} );
	}

	/// <summary>
	/// 製造確認ポップアップ
	/// </summary>
	public void ShowProducePanel() {
		// Does nothing when no building is selected. Otherwise it opens the produce panel with the
		// building's def and GameObject.
		var model = GridInput.Instance.lastSelectedBuilding;
		if( model == null )
			return;

		ShowProduce( model.buildingModel.def,model.gameObject );
	}

	/// <summary>
	/// 経験値を回収する
	/// </summary>
	public void CollectBuilding() {
		var model = GridInput.Instance.lastSelectedBuilding;
		if( model == null )
			return;

		model.Collect();
	}

	/// <summary>
	/// スキル加速ポップアップ
	/// </summary>
	public void SkillBoostBuilding() {
		// The selection is read inside the panel's init callback. OK boosts only when the model
		// has an active skill, and the ticket path opens ShowUseTicket in skill-boost mode.
		if( IsLocked() )
			return;

		Views.PanelManager.Instance.Show<PanelConfirmBoostBuilding>( "ConfirmBoostBuildingPanel",p => {

			var building = GridInput.Instance.lastSelectedBuilding;

			p.SetSkillBuildingData( building );
			p.OnOk += () => {
				if(building.buildingModel.HasActiveSkill()) {
					// ActiveSkill
					building.BoostActiveSkill();
				}
			};
			p.OnCancel += () => { Instance.ConstructButton.restore();};
			var message = false;
			//チケットがあるかどうか
			message = facade.currentUser.items.tickets[ItemDef.TYPE.TICKET].Any();

			p.SetActibeTicketButton(message && !Tutorial.TutorialController.Instance.processing);
			p.OnUseTicket += () => {
				Instance.ShowUseTicket(building,true);
			};
		} );
	}
	/// <summary>
	/// コイン加速
	/// </summary>
	public void CoinBoostBuilding() {
		if( IsLocked() )
			return;

		// OK picks the first running timer: construction, item production, item generation, then
		// coin. A completed building with none of these is left unchanged.
		var building = GridInput.Instance.lastSelectedBuilding;
		Views.PanelManager.Instance.Show<PanelConfirmBoostBuilding>( "ConfirmBoostBuildingPanel",p => {

			p.SetBuildingData( building );
			p.OnOk += () => {
				if( !building.buildingModel.completed ) {
					// BuildingBuild
					building.CompleteNow();
				} else if( building.buildingModel.HasProductItem() ) {
					// Item製造加速
					building.BoostProduct();
				} else if( building.buildingModel.HasGenerateItem() ) {
					building.BoostCollectItem();
				} else if( building.buildingModel.HasCoin() ) {
					// CoinProduct
					building.BoostCoin();
				}
			};
			p.OnCancel += () => { Instance.ConstructButton.restore();};
			var message = false;
			//チケットがあるかどうか
			message = facade.currentUser.items.tickets[ItemDef.TYPE.TICKET].Any();

			p.SetActibeTicketButton(message && !Tutorial.TutorialController.Instance.processing);
			p.OnUseTicket += () => {
				Instance.ShowUseTicket(building);
			};
		} );
	}

	/// <summary>
	/// The panel shows the fishing end time. On OK, the gold cost is worked out from the remaining
	/// fishing time. A cost that casts to zero or less does nothing; otherwise the pay check
	/// chooses between BoostFishing and the shortage panel.
	/// </summary>
	public void FishingBoost() {
		var building = GridInput.Instance.lastSelectedBuilding;
		var fish = building.buildingModel.fish;
		Views.PanelManager.Instance.Show<PanelConfirmBoostBuilding>("ConfirmBoostBuildingPanel",p => {
			var text = GameString.GetString(Message.Common_msg.CONFIRM_BOOST_QUESTION_FISHING);
			p.SetDateTime(fish.endFishingAt,text);
			p.OnOk += () => {
				var rest = fish.remainingFishing;
				var boost = PriceModel.TimeBoostGold(rest);
				if((int)boost.gold <= 0){
					return;
				}
				var payCheck = facade.currentUser.IsPayable(boost);
				if( payCheck ){
					// 漁へ送出
					building.BoostFishing();
				}else{
					ShowInsufficient(payCheck);
				}
			};
			var message = false;
			//チケットがあるかどうか
			message = facade.currentUser.items.tickets[ItemDef.TYPE.TICKET].Any();

			p.SetActibeTicketButton(message && !Tutorial.TutorialController.Instance.processing);
			p.OnUseTicket += () => {
				// Tickets go through the generic ShowUseTicket. Its onOk is wired to FasterFishing
				// on this building, and its cancel does nothing.
				Action<List<ItemModel>> faster = items => {
					building.FasterFishing(items);
				};
				Instance.ShowUseTicket(fish.endFishingAt,faster,()=>{});
			};
		});
	}

	/// <summary>
	/// 商品に対して
	/// </summary>
	/// <returns>The storage item.</returns>
	public PanelStorageItem ShowStorageItem() {
		// A fresh StorageViewModel is made for each opening, and its close request hides the
		// panel.
		return panelManager.Show<PanelStorageItem>( "ProductDepotPanel",p => {
			var model = new StorageViewModel( facade.currentUser );
			model.OnRequestClose += p.Hide;
			p.GetComponent<Binders.BindingContext>().SetViewModel( model );
		} );
	}

	/// <summary>
	/// 商品配置ポップアップ
	/// </summary>
	/// <param name="item">Item.</param>
	public PanelProductUse ShowProductUse( ItemModel item ) {
		return panelManager.Show<PanelProductUse>( "ProductUsePanel",p => {
			p.UseItem = item;
		} );
	}

	public PanelStaffList ShowStaffList() {
		return panelManager.Show<PanelStaffList>( "StaffSelectPanel" );
	}

	#region 編集以降の挙動
	/// <summary>
	/// Acts as a toggle on facade.isMoving. While moving, the edit button is untoggled and the grid
	/// returns to normal. Otherwise the button is toggled on, the UI tab collapsed, the storage
	/// buttons reset and select-move mode started.
	/// </summary>
	public void BuildingModify( GameObject btn = null ) {
		if( facade.isMoving ) {
			BtnBuildingModity.Toggle = false;
			facade.StartNormal();
		} else {
			BtnBuildingModity.Toggle = true;
			UITabButton.Toggle = false;
			StorageButton.Reset();
			facade.StartSelectMove();
		}
	}

	public void IndicateNotMoveable() {
		Singleton<AlertLog>.Current.AddMessage( GameString.GetString( Message.Common_msg.PRETEND_MOVEABLE ) );
		Singleton<SoundManager>.Instance.PlaySE("003_tap_error",-1.0f, 0.0f, false);
	}

	/// <summary>
	/// Only a building that can really move starts a simple move. A pretend-moveable building shows
	/// the move button but ends in the not-moveable alert and sound.
	/// </summary>
	public void BuildingMove( Button btn = null ) {
		var building = President.Grid.GridInput.Instance.lastSelectedBuilding;
		if( !building )
			return;

		if( building.isMoveable ) {
			facade.StartSimpleMove( building,false );
		} else {
			IndicateNotMoveable();
		}
	}

	public void BuildingStorage( Button btn = null ) {
		if( IsLocked() )
			return;

		var building = President.Grid.GridInput.Instance.lastSelectedBuilding;
		if( !building )
			return;

		if( Session.current.isLayouting ) {
			// 編集の場合は、以下の処理が入ると不整合を起こすので特化処理を挟む
			var m = building.buildingModel;
			// In layout mode the model is deleted, removed from the user's buildings and restored
			// into temporaryBuildings. Then only the fly-away animation runs; TryStorage and Store
			// are not used on this path.
			m.Delete();
			facade.currentUser.buildings.Remove( m );
			facade.currentUser.temporaryBuildings.Restore( m );
			Instance.SingleStorageButton.Reset();
			StartStorageAction( building );
			return;
		}

		// Outside layout mode the building must be storable. The animation and Store run only
		// after TryStorage calls back.
		if( !building.isStorable )
			return;

		building.TryStorage( true,() => {
			StartStorageAction( building );
			building.Store();
		} );
	}

	/// <summary>
	/// Stores a batch. The input is enumerated once into a list. If storage cannot take that many
	/// buildings, multiplay shows a limit alert and single play offers ShowExpandBuildingStorage.
	/// In both cases callback runs at once and nothing is stored.
	/// </summary>
	public void Storage( IEnumerable<President.Grid.Building> building,RectArea rect,Action callback ) {
		IList<President.Grid.Building> bs = building as IList<President.Grid.Building> ?? building.ToList();

		if( !facade.currentUser.storageBuildings.Addable( bs.Count ) ) {
			if( GridFacade.Instance.session.isMulti ) {
				var message = GameString.GetString( Message.Common_msg.STORAGE_ALERT_LIMIT_ERROR );
				Instance.ShowAlertDialog( message,() => {} );
				callback.SafeInvoke();
			} else {
				var message = GameString.GetString( Message.Common_msg.STORAGE_ALERT_LIMIT );
				Instance.ShowConfirmPanel( message,() => Instance.ShowExpandBuildingStorage(),() => {} );
				callback.SafeInvoke();
			}
			return;
		}

		StartCoroutine( StorageActions( bs,rect,callback ) );
	}

	/// <summary>
	/// Stores the batch one building a frame, each with its storage animation, then calls back.
	/// </summary>
	IEnumerator StorageActions( IList<President.Grid.Building> bs,RectArea rect,Action callback ) {
		// Unstorable buildings are skipped without waiting a frame. callback runs right after the
		// last building is stored, not after the animations end.
		foreach( var building in bs ) {
			if( !building.isStorable )
				continue;
			StartStorageAction( building );
			building.Store();
			yield return null;
		}
		callback.SafeInvoke();
	}

	/// <summary>
	/// The animation uses a throwaway copy made from the same model with the External config and
	/// with its FloatingPowerSupplyPresenter removed. Store then acts on the real building.
	/// </summary>
	public void StartStorageAction(President.Grid.Building building){
		var temp = GridFacade.Instance.CreateBuilding(building.buildingModel,BuildingConfig.External);
		Destroy(temp.GetComponent<FloatingPowerSupplyPresenter>());

		StartCoroutine(StorageAction(temp));
	}

	IEnumerator StorageAction( President.Grid.Building temp ) {
		// Runs in three phases. The copy rises 10 world units over 0.5 s. It then moves into UI
		// space and flies to the STORAGE_GOAL marker over 0.3 s. Finally it is destroyed and the
		// marker pulses.
		temp.IsStorageAnimating = true;
		var currentPosition = temp.gameObject.transform.position;
		var desiredPosition = temp.gameObject.transform.position + new Vector3( 0,10f,0 );
		this.Tween01( 0.5f,v => {
			var tempPosition = Vector3.Lerp( currentPosition,desiredPosition,v );
			temp.transform.position = tempPosition;
		},Methods.easeOutQuart );
		yield return new WaitForSeconds( 0.5f );

		// The top of the rise is converted from the grid camera to the screen and then to the UI
		// camera's world space, with z set to 0, so the flight starts in UI coordinates.
		var screenPosition = President.Grid.GridCamera.Instance.WorldToScreen( desiredPosition );
		var uiPosition = Views.UICamera.Instance.mainCamera.camera.ScreenToWorldPoint( screenPosition );
		uiPosition.z = 0;

		var endPoint = TransformMarker.Retrieve( "STORAGE_GOAL" );
		float t = 0;
		this.Tween01( 0.3f,v => {
			t = v;
			// On the tween update where v is 0, the copy is moved to the GameUI layer so the UI
			// camera draws it.
			if( v <= 0 ) {
				GameObjectExtension.SetLayerRecursively( temp.gameObject,President.Grid.LayerManager.GameUI );
			}
			// The goal position is read on every update, so the flight follows the marker if it
			// moves.
			var endPosition = endPoint.transform.position;
			var tempPosition = Vector3.Lerp( uiPosition,endPosition,v );
			temp.transform.position = tempPosition;
		},Methods.easeInCubic );

		// Waits on t instead of a fixed time, so the copy is destroyed only once the tween has
		// reported 1.
		while( t < 1 )
			yield return null;
		Destroy( temp.gameObject );
		Singleton<SoundManager>.Instance.PlaySE("026_e_depot_building",-1.0f,0.0f,false);

		// The pulse grows the marker's scale to 1.5 over 0.1 s, then shrinks it back to 1 over
		// 0.25 s. At v 0.5 both steps give a scale of 1.25.
		this.Tween01( 0.1f,v => {
			endPoint.transform.localScale = Vector3.one * (1f + v * 0.5f);
		},Methods.easeOutCubic );
		yield return new WaitForSeconds( 0.1f );
		this.Tween01( 0.25f,v => {
			endPoint.transform.localScale = Vector3.one * (1.5f - v * 0.5f);
		},Methods.easeInCubic );
	}

	public void BuildingBuyout( Button btn = null ) {
		// Toggles the buyout view by whether the grid facade has a BuyoutViewer: present means
		// return to normal, absent means start the buyout view.
		var buyoutViewer = President.Grid.GridFacade.Instance.GetComponent<President.Grid.BuyoutViewer>();
		if( buyoutViewer ) {
			GridFacade.Instance.StartNormal();
		} else {
			President.Grid.GridFacade.Instance.StartBuyoutView();
		}
	}

	/// <summary>
	/// This method and the five after it collapse the UI tab first. They then invoke a named
	/// handler on the BindingContext found through GetComponentInParents, which does the actual
	/// work.
	/// </summary>
	public void SetUp( Button btn = null ) {
		UITabButton.Toggle = false;
		GameObjectExtension.GetComponentInParents<Binders.BindingContext>(gameObject).Invoke("OnSetUp");
	}

	public void SetUpNews( Button btn = null ) {
		UITabButton.Toggle = false;
		GameObjectExtension.GetComponentInParents<Binders.BindingContext>(gameObject).Invoke("OnSetUpNews");
	}
	public void SetUpHelp( Button btn = null ) {
		UITabButton.Toggle = false;
		GameObjectExtension.GetComponentInParents<Binders.BindingContext>(gameObject).Invoke("OnSetUpHelp");
	}
	public void OpenProfile() {
		UITabButton.Toggle = false;
		GameObjectExtension.GetComponentInParents<Binders.BindingContext>(gameObject).Invoke("OnOpenProfile");
	}
	public void LogMessage() {
		UITabButton.Toggle = false;
		GameObjectExtension.GetComponentInParents<Binders.BindingContext>(gameObject).Invoke("OnSetUpLog");
	}
	public void OpenPictureBook( Button btn = null ) {
		UITabButton.Toggle = false;
		GameObjectExtension.GetComponentInParents<Binders.BindingContext>(gameObject).Invoke("OnOpenPictureBook");
	}

	#endregion

	/// <summary>
	/// The title text depends on the shortage kind; other kinds keep the panel's own title. Forward
	/// only closes the panel for coin, battle point and item shortages. For any other result it
	/// also opens the gold exchange through ShowExchangeCash.
	/// </summary>
	public PanelInsufficient ShowInsufficient( PayableResult result ) {
		var model = new InsufficientViewModel(result);
		var panel = panelManager.Show<PanelInsufficient>( "InsufficientPanel",model );
		panel.SetButton( result );
		if( result == PayableResult.InsufficientCoin ) {
			TextMeshUtility.SetText( panel.title,GameString.GetString( Message.Common_msg.INSUFFICIENT_COIN ),string.Empty );
		} else if( result == PayableResult.InsufficientGold ) {
			TextMeshUtility.SetText( panel.title,GameString.GetString( Message.Common_msg.INSUFFICIENT_GOLD ),string.Empty );
		} else if( result == PayableResult.InsufficientBattlePoint ) {
			TextMeshUtility.SetText( panel.title,GameString.GetString( Message.Common_msg.INSUFFICIENT_BATTLE_POINT ),string.Empty );
		} else if( result == PayableResult.CannotFillItemByGold ) {
			TextMeshUtility.SetText( panel.title,GameString.GetString( Message.Common_msg.INSUFFICIENT_ITEM ),string.Empty );
		}
		model.OnForward += () => {
			if( result == PayableResult.InsufficientCoin || result == PayableResult.InsufficientBattlePoint || result == PayableResult.CannotFillItemByGold ) {
				panel.Hide();
			} else {
				panel.Hide();
				ShowExchangeCash();
			}
		};

		model.OnBack += panel.Hide;
		return panel;
	}

	public PanelOverlook ShowOverlook() {
		var model = new OverlookViewModel(facade.session);
		var panel = panelManager.Show<PanelOverlook>( "OverlookPanel",model );
		// The same OverlookViewModel is bound to both the panel and OverlookController's context.
		OverlookController.Instance.GetComponent<Binders.BindingContext>().SetViewModel( model );
		return panel;
	}

	public BasicPanel ShowBuildingInfo( BuildingDef def,BuildingModel model ) {
		// With a placed model, the info window describes it for the current user. With null, it
		// uses a temporary model made from the def.
		var viewModel = (model != null) ? new InfoWindowViewModel( facade.currentUser,model ) : new InfoWindowViewModel( def.GetTemporary() );
		return Views.PanelManager.Instance.Show<BasicPanel>( "InfoWindowPanel",viewModel );
	}

	public Panel ShowRepair( BuildingModel building ) {
		var model = new RepairViewModel( building,facade.currentUser );
		var panel = panelManager.Show<BasicPanel>( "RepairPanel",model );
		model.OnClickRepair += () => {
			// If the user can pay, the building is repaired at once. On an item shortage, the user
			// is asked to cover the repair price's item list with gold, and the gold price is
			// checked again on confirm. Any other shortage shows the insufficient panel.
			var payCheck = facade.currentUser.IsPayable(building.RepairPrice());
			if( payCheck ) {
				RepairBuildingAbilityActionExtensions.RepairBuilding( facade.currentUser,building );
				panel.Hide();
			} else if( payCheck == PayableResult.InsufficientItem ) {
				// itemで足りない分の差を計算してGoldで払う
				var remainingItems = building.RepairPrice().items.ToList();

				// UIの付け替えが面倒になるので
				// ゲームの実装に合わせてConfirmのViewModelに付け替え
				var confirmModel
					= new App.MainStates.UseGoldForItemViewModel(remainingItems);
				var panelConfirm
					= ShowUsedGoldForItemConfirm( confirmModel );
				panelConfirm.OnOk += () => {
					var payCanNot = facade.currentUser.IsPayable( ItemPriceExtensions.GetGoldPrice( remainingItems ) );
					if( payCanNot ) {
						RepairBuildingAbilityActionExtensions.RepairBuilding( facade.currentUser,building );
						panel.Hide();
					} else {
						ShowInsufficient( payCanNot );
					}
				};
			} else {
				ShowInsufficient( payCheck );
			}
		};
		model.OnClose += panel.Hide;
		model.OnClickBuildingInfo += (x,y) => {
			ShowBuildingInfo( x,y );
		};
		return panel;
	}

	/// <summary>
	/// 親（保護者）のPW認証
	/// </summary>
	/// <param name="confirm"></param>
	/// <returns></returns>
	public BasicPanel ShowCheckParentPassword( Action<bool> confirm ) {
		var viewModel = new SecurityViewModel();
		var panel = panelManager.Show<BasicPanel>( "ParentSecurityCheckPanel",viewModel );

		string pass = null;
		// The last typed password is kept in pass and is sent only on OK.
		viewModel.OnInputPassword += password => {
			pass = password.ToString();
		};
		viewModel.OnOk += () => {
			if( string.IsNullOrEmpty( pass ) )
				ShowAlertDialog( GameString.GetString( Message.Common_msg.REGISTER_ERROR_EMPTY_PASSWORD ),() => {} );
			else {
				(new President.Models.Apis.SetUp.CheckParentalPassword( pass )).Request( delegate (Error error,SuccessModel success ) {
					// An API error shows its message and leaves the panel open. A failed check
					// with the ERR_PASSWORD_NOT_SAME reason shows the invalid-password alert.
					// Other failure reasons change nothing.
					if( error.hasError ) {
						ShowAlertDialog( error.message,() => {} );
						return;
					}

					if( success.success ) {
						panel.Hide();
						confirm( true );
					} else if( success.reason == "ERR_PASSWORD_NOT_SAME" ) {
						ShowAlertDialog( GameString.GetString( Message.Common_msg.ERR_GOLD_SAFETY_LOCK_PASSWORD_IS_NOT_VALID ),() => {} );
					}
				} );
			}
		};
		// Closing without a successful check reports false to confirm.
		viewModel.OnRequestClose += () => {
			panel.Hide();
			confirm( false );
		};
		return panel;
	}

	/// <summary>
	/// 年齢入力ポップアップ
	/// </summary>
	/// <param name="act">年齢入力後の動作.</param>
	/// <returns></returns>
	public BasicPanel ShowAgeInput( Action<DateTime> act ) {
		// age starts at the current time, and each command sets it to now minus 10, 15 or 20
		// years. After FifteenYearsCommand it is the current time moved back 15 years. Closing
		// hides the panel and passes age to act; going back only hides it.
		var viewModel = new AgeInputViewModel();
		var panel = panelManager.Show<BasicPanel>( "AgeinputPanel",viewModel );
		var age = TimeProvider.time;

		viewModel.TenYearsCommand += () => { age = TimeProvider.time.AddYears( -10 ); };
		viewModel.FifteenYearsCommand += () => { age = TimeProvider.time.AddYears( -15 ); };
		viewModel.TwentyYearsCommand += () => { age = TimeProvider.time.AddYears( -20 ); };
		viewModel.OnRequestClose += () => {
			panel.Hide();
			act( age );
		};
		viewModel.OnRequestBack += panel.Hide;
		return panel;
	}

	/// <summary>
	/// 年齢入力ポップアップ
	/// </summary>
	/// <param name="act">年齢入力後の動作.</param>
	/// <returns></returns>
	public Panel ShowAgeConfirm( DateTime time,Action act ) {
		// The time is formatted with its default string form, and the confirm panel gets no cancel
		// action.
		return ShowConfirmPanel( string.Format( "{0}で設定します",time ),act,null );
	}

	/// <summary>
	/// アイテム倉庫拡張ポップアップ
	/// </summary>
	public void ShowExpandItemStorage() {
		//容量最大を判定する

		if(facade.currentUser.capacity.itemCapacity >= facade.currentUser.capacity.itemMax){
			// When capacity is at or above itemMax, no dialog opens, only the limit alert.
			var message = GameString.GetString(Message.Common_msg.CONFIRM_EXPAND_LIMIT);
			ShowAlertDialog(message,() => {});
			return;
		}
		Views.PanelManager.Instance.Show<ConfirmExpandStoragePanel>( "ConfirmExpandStoragePanel",p => {
			// The cost is the second PriceModel argument, read back as price.gold. The message is
			// formatted with that cost and the extension size, and AddPlural is applied once for
			// each of the two counts.
			var price = new PriceModel(0,facade.currentUser.capacity.itemCost,0);

			var message = GameString.GetString( Message.Common_msg.CONFIRM_EXPAND_ITEM_STORAGE );
			p.message = string.Format( message,price.gold,facade.currentUser.capacity.itemExtend )
				.AddPlural( (int)price.gold,"" ).AddPlural( facade.currentUser.capacity.itemExtend,"2" );
			p.goldCost = (int)price.gold;
			p.currentGold = facade.currentUser.gold;
			p.type = ConfirmExpandStoragePanel.ExpandStorageType.ITEM;
			p.OnOk += () => {
				// Payment is checked again on OK. A shortage shows the insufficient panel and
				// returns before any request is sent.
				var payCheck = facade.currentUser.IsPayable(price);
				if( !payCheck ) {
					//ショート処理
					ShowInsufficient( payCheck );
					return;
				}
				// The dialog is locked until the server answers. The callback unlocks it, shows
				// the new capacity, deducts the price locally, and applies the returned capacity
				// to the item store and the capacity model.
				LockExtensions.Lock( p );
				Singleton<HttpManager>.Current.AddItemStorageCapacity( (int)price.gold,m => {
					LockExtensions.Unlock( p );
					Views.PanelManager.Instance.Show<PanelGeneralAlert>( "GeneralAlertPanel",pp => {
						var msg = GameString.GetString( Message.Common_msg.CONFIRM_EXPANDED_ITEM_STORAGE );
						pp.message = string.Format(msg,m.capacity.itemCapacity);
					} );
					facade.loginUser.Pay(price);
					// 拡張値を反映する
					facade.loginUser.items.SetCapacity( m.capacity.itemCapacity );
					facade.loginUser.capacity.UpdateStorage( m.capacity );
				} );
			};
		} );
	}

	/// <summary>
	/// 建物倉庫拡張ポップアップ
	/// </summary>
	public void ShowExpandBuildingStorage() {
		// Same flow as ShowExpandItemStorage, using the building capacity fields. storageBuildings
		// receives the new capacity.
		if(facade.currentUser.capacity.buildingCapacity >= facade.currentUser.capacity.buildingMax){
			var message = GameString.GetString(Message.Common_msg.CONFIRM_EXPAND_LIMIT);
			ShowAlertDialog(message,() => {});
			return;
		}

		Views.PanelManager.Instance.Show<ConfirmExpandStoragePanel>( "ConfirmExpandStoragePanel",p => {
			var price = new PriceModel(0,facade.currentUser.capacity.buildingCost,0);
			var message = GameString.GetString( Message.Common_msg.CONFIRM_EXPAND_BUILDING_STORAGE );
			p.message = string.Format( message,price.gold,facade.currentUser.capacity.buildingExtend )
				.AddPlural( (int)price.gold,"" ).AddPlural( facade.currentUser.capacity.buildingExtend,"2" );
			p.goldCost = (int)price.gold;
			p.currentGold = facade.currentUser.gold;
			p.type = ConfirmExpandStoragePanel.ExpandStorageType.BUILDING;
			p.OnOk += () => {
				var payCheck = facade.currentUser.IsPayable(price);
				if( !payCheck ) {
					//ショート処理
					ShowInsufficient( payCheck );

					return;
				}
				LockExtensions.Lock( p );
				Singleton<HttpManager>.Current.AddBuildingStorageCapacity((int)price.gold,
				                                                             m => {
					LockExtensions.Unlock( p );
					Views.PanelManager.Instance.Show<PanelGeneralAlert>( "GeneralAlertPanel",pp => {
						var msg = GameString.GetString( Message.Common_msg.CONFIRM_EXPANDED_BUILDING_STORAGE );
						pp.message = string.Format(msg,m.capacity.buildingCapacity);
					} );
					facade.loginUser.Pay(price);
					// 拡張値を反映する
					facade.loginUser.storageBuildings.SetCapacity( m.capacity.buildingCapacity );
					facade.loginUser.capacity.UpdateStorage( m.capacity );
				} );
			};
		} );
	}

	/// <summary>
	/// 特殊施設倉庫拡張ポップアップ
	/// </summary>
	public void ShowExpandAttackerStorage() {
		// Same flow again for attacker storage. The new capacity goes to
		// items.SetCapacityForAttacker.
		if(facade.currentUser.capacity.attackerCapacity >= facade.currentUser.capacity.attackerMax){
			var message = GameString.GetString(Message.Common_msg.CONFIRM_EXPAND_LIMIT);
			ShowAlertDialog(message,() => {});
			return;
		}
		Views.PanelManager.Instance.Show<ConfirmExpandStoragePanel>( "ConfirmExpandStoragePanel",p => {
			var price = new PriceModel(0,facade.currentUser.capacity.attackerCost,0);
			var message = GameString.GetString( Message.Common_msg.CONFIRM_EXPAND_SPECIALIST_STORAGE );
			p.message = string.Format( message,price.gold,facade.currentUser.capacity.attackerExtend )
				.AddPlural( (int)price.gold,"" ).AddPlural( facade.currentUser.capacity.attackerExtend,"2" );
			p.goldCost = (int)price.gold;
			p.currentGold = facade.currentUser.gold;
			p.type = ConfirmExpandStoragePanel.ExpandStorageType.ATTACKER;
			p.OnOk += () => {
				var payCheck = facade.currentUser.IsPayable(price);
				if( !payCheck ) {
					//ショート処理
					ShowInsufficient( payCheck );
					return;
				}
				LockExtensions.Lock( p );
				Singleton<HttpManager>.Current.AddAttackerStorageCapacity((int)price.gold,
				                                                             m => {
					LockExtensions.Unlock( p );
					Views.PanelManager.Instance.Show<PanelGeneralAlert>( "GeneralAlertPanel",pp => {
						var msg = GameString.GetString( Message.Common_msg.CONFIRM_EXPANDED_SPECIALIST_STORAGE );
						pp.message = string.Format(msg,m.capacity.attackerCapacity);
					} );
					facade.loginUser.Pay(price);
					// 拡張値を反映する
					facade.loginUser.items.SetCapacityForAttacker( m.capacity.attackerCapacity );
					facade.loginUser.capacity.UpdateStorage( m.capacity );
				} );
			};
		} );
	}

	/// <summary>
	/// Shows the thank you.
	/// </summary>
	public void ShowThankYou( President.Grid.Visitor visitor ) {
		// Does nothing without an assigned ThankYou. A null visitor hides it, and any other
		// visitor is shown.
		if( m_thankYou == null )
			return;
		if( visitor == null )
			m_thankYou.Hide();
		else
			m_thankYou.Set( visitor );
	}

	public void UpdateThankYouFollowStatus() {
		m_thankYou.OnUpdateFollowStatus();
	}

	/// <summary>
	/// Null when there is no session. Multiplay sessions use MultiStorageButton and all others use
	/// SingleStorageButton.
	/// </summary>
	public StorageButtons StorageButton {
		get {
			if( Session.current == null ) return null;

			return Session.current.isMulti ? MultiStorageButton : SingleStorageButton;
		}
	}

	public PvPEventInfoHeader pvpEventInfoHeader {
		get {
			return m_pvpEventInfoHeader;
		}
	}

	public Locker visibilityLocker {
		get {
			return m_visibilityLocker;
		}
	}

	/// <summary>
	/// ボタンのアンカーUI
	/// </summary>
	[SerializeField]
	GameUIAnchors anchors;
	public GameUIAnchors Anchors => anchors;
	// マルチplay中表示
	[SerializeField]
	MultiUI multiUI;
	public MultiUI MultiUI { get { return multiUI; } }

	/// <summary>
	/// 人口管理
	/// </summary>
	[SerializeField]
	protected GameObject populationRoot;
	[SerializeField]
	protected tk2dCameraAnchor populationAnchor;
	[SerializeField]
	protected tk2dTextMesh populationIcon;
	[SerializeField]
	protected tk2dBaseSprite populationProgressGauge;

	/// <summary>
	/// The last PlayPopulationEffect value. Its sign tells the update callback whether to bounce or
	/// shake.
	/// </summary>
	int m_currentPopulationAnimeValue;
	/// <summary>
	/// Flipped on every shake update so the offset alternates sides.
	/// </summary>
	bool m_isLeftPopulationShake;
	Vector3 m_populationRootDefaultLocalPosition = Vector3.zero;

	/// <summary>
	/// ゴールド管理
	/// </summary>
	[SerializeField]
	protected tk2dTextMesh goldCurrentValue;

	[SerializeField]
	protected Game.Scripts.UI.PeopleBar m_peopleBar;

	[SerializeField]
	TrashBox trashBox;

	/// <summary>
	/// Null when there is no BindingContext or its view model is not a GameViewModel. The
	/// population effects read level and people through it.
	/// </summary>
	public GameViewModel viewModel {
		get {
			var context = GetComponent<Binders.BindingContext>();
			if( context == null )
				return null;
			return context.viewModel as GameViewModel;
		}
	}

	/// <summary>
	/// Lock, Unlock and IsLocked act on the HUD visibility locker. LockInput and UnlockInput act on
	/// the separate locker member.
	/// </summary>
	public void Lock() {
		visibilityLocker.Lock();
	}

	public void Unlock() {
		visibilityLocker.Unlock();
	}

	public bool IsLocked() {
		return visibilityLocker.isLocked;
	}

	public void LockInput() {
		locker.Lock();
	}

	public void UnlockInput() {
		locker.Unlock();
	}

	/// <summary>
	/// Binds vm to this HUD's context and initialises the PvP header when one is assigned. It
	/// activates the multiplay UI only for multiplay and seeds the people bar with the level and
	/// current people.
	/// </summary>
	public void Setup( GameViewModel vm ) {
		GetComponent<Binders.BindingContext>().SetViewModel( vm );
		if( m_pvpEventInfoHeader ) {
			m_pvpEventInfoHeader.Initialize( vm.pvpEventInfo );
		}
		// 他の側とも共用のコンテルツは個別に初期化タイミングを調整する
		// The multiplay UI shows only in a match: none of its tabs stays over the own city.
		multiUI.gameObject.SetActive( vm.isMultiPlay );
		if( vm.isMultiPlay ) {
			multiUI.Initialize();
		}

		// ゲームのウィジェットはこっち、Awakeでやるとユーザ情報が落ちきってないから
		m_peopleBar.Initialize(vm.level,vm.currentPeople);
	}

	#region 個別のボタンに対して
	/// <summary>
	/// First throws when no controller has this behaviour. The exception is caught and logged as
	/// not found, and null is returned, so behaviours with no GameUIElement under the HUD yield
	/// null.
	/// </summary>
	public VisibilityController GetVisibilityController( GameUIElement.Behaviour behaviour ) {
		try {
			return m_elementControllers.First( x => x.behaviour == behaviour );
		} catch( Exception e ) {
			ExceptionDebugger.DetectUnsupportedException( e );
			logger.Error( "{0} not found",behaviour );
		}
		return null;
	}

	/// <summary>
	/// LockElement and UnlockElement go straight to the controller of one behaviour, on top of
	/// whatever the current state locks.
	/// </summary>
	public void LockElement( GameUIElement.Behaviour behaviour ) {
		GetVisibilityController( behaviour ).Lock();
	}

	public void UnlockElement( GameUIElement.Behaviour behaviour ) {
		GetVisibilityController( behaviour ).Unlock();
	}

	// とりあえず同じ条件には以前解除タイミングをずらすだけにしておくが
	Dictionary<GameUIElement.Behaviour,float> temporaryShowing = new Dictionary<GameUIElement.Behaviour,float>();
	/// <summary>
	/// Forces a behaviour visible for about five seconds by setting forceUnlocked; temporaryShowing
	/// holds the seconds left. Calling again while it is active resets the time to 5 instead of
	/// adding to it.
	/// </summary>
	public void TemporaryShow( GameUIElement.Behaviour behaviour ) {
		if( temporaryShowing.ContainsKey( behaviour ) ) {
			temporaryShowing[behaviour] = 5f;
		} else {
			var controller = GetVisibilityController( behaviour );
			controller.forceUnlocked = true;

			temporaryShowing.Add( behaviour,5f );
		}
	}

	/// <summary>
	/// Each processed frame takes Time.deltaTime off every entry. An entry at zero or below clears
	/// forceUnlocked and is removed. The keys are copied to an array first because the dictionary
	/// changes inside the loop.
	/// </summary>
	void CheckTemporaryShowing() {
		var behaviours = temporaryShowing.Keys.ToArray();
		for( int i = 0; i < temporaryShowing.Count; ++i ) {
			var b = behaviours[i];
			float life = temporaryShowing[b];
			life -= Time.deltaTime;
			if( life <= 0 ) {
				var controller = GetVisibilityController( b );
				controller.forceUnlocked = false;
				temporaryShowing.Remove( b );
			} else {
				temporaryShowing[b] = life;
			}
		}
	}

	#endregion

	public void Acquire() {
		gameObject.SetActive( true );
	}

	/// <summary>
	/// Hides the construct button while the HUD is locked and restores it otherwise.
	/// </summary>
	void ToggleVisibility() {
		if( visibilityLocker.isLocked )
			ConstructButton.tempHide();
		else
			ConstructButton.restore();
	}

	/// <summary>
	/// Starts the HUD inactive (Acquire turns it on), collects the elements and sets Instance. The
	/// anchors get the UI camera only when a DisplayManager exists.
	/// </summary>
	public void Awake() {
		// 初期状態では非表示
		gameObject.SetActive( false );
		// ボタン制御用
		RetrieveAnimatedButtons();

		Instance = this;

		// The population root's starting position is stored so the shake effect can return to it.
		m_populationRootDefaultLocalPosition = populationRoot.transform.localPosition;

		// UIのアンカー配設
		if( DisplayManager.Instance != null )
			anchors.SetupCamera( DisplayManager.Instance.UICamera );

		// The trash box stays hidden until ShotGarbage activates it.
		trashBox.gameObject.SetActive(false);
	}

	void RetrieveAnimatedButtons() {
		// Passing true includes inactive children, so elements under disabled objects still get
		// controllers. Several elements can share a behaviour, and Distinct keeps one controller
		// per behaviour.
		m_elements = GetComponentsInChildren<GameUIElement>( true );
		m_elementControllers = m_elements
			.Select( x => x.behaviour )
			.Distinct()
			.Select( x => new VisibilityController( x ) )
			.ToArray();
	}

	/// <summary>
	/// Skipped while there is no session user and on odd frame numbers, so the visibility pass runs
	/// every second frame.
	/// </summary>
	public void LateUpdate() {
		// 離脱中に遊ぶと見た目が崩れるのでアフターフレーム担当で対処
		if( Session.current.user == null )
			return;

		// 2フレームに1回だけ処理する
		if( Time.frameCount % 2 != 0 ){
			return;
		}

		// Forced showings expire before the pass, so an expired one is hidden in the same frame.
		CheckTemporaryShowing();
		// ロックされていたら非表示、ロックされていなければ表示
		var show = !visibilityLocker.isLocked;

		// ロック対象ボタンを見つけて処理
		foreach( var c1 in m_elementControllers ) {
			// Each controller gets show, which is true while the HUD is unlocked. The visibility
			// it passes to the callback is applied to every element with the same behaviour.
			c1.Process( show,visibility => {
				foreach( var elm in m_elements ) {
					if( elm.behaviour == c1.behaviour ) {
						elm.Process( visibility );
					}
				}
			} );
		}
	}

	public void CloseGameUI( bool immediate = false ) {
		// Destroyed entries are skipped. GameUIElements are hidden through Process; other
		// UIObjects close, immediately if requested.
		foreach( var item in GetComponentsInChildren<UIObject>() ) {
			if( !item )
				continue;

			var elm = item.GetComponent<GameUIElement>();
			if( elm ) {
				elm.Process( false );
			} else {
				item.Close( immediate );
			}
		}
	}

	public void OpenGameUI( bool immediate = false ) {
		// Activates each found object, then reopens it the same way CloseGameUI closed it.
		foreach( var item in GetComponentsInChildren<UIObject>().Where( obj => obj ) ) {
			item.gameObject.SetActive( true );

			var elm = item.GetComponent<GameUIElement>();
			if( elm ) {
				elm.Process( true );
			} else {
				item.Open( immediate );
			}
		}
	}

	/// <summary>
	/// プレイ中かどうか
	/// </summary>
	/// <returns><c>true</c>, if normal was ised, <c>false</c> otherwise.</returns>
	public bool IsNormal() {
		// && binds tighter than ||, so this is true in NormalState, in a multiplay that is still
		// preparing, or in a friend view.
		return LightWeightStateExtensions.GetCurrentLState<GameUI>( this ) is NormalState || Session.current.isMulti && Session.current.isPreparing || Session.current.isFriendView;
	}

	/// <summary>
	/// Re-applies the current state's hidden list. PreparingState instead picks the base state
	/// again through View.
	/// </summary>
	public void Refresh() {
		(LightWeightStateExtensions.GetCurrentLState<GameUI>( this ) as GameUIState).Refresh();
	}

	/// <summary>
	/// Picks the base state from the session: preparing multiplay, then friend view, otherwise
	/// NormalState. The current state's LeaveImpl runs on this switch.
	/// </summary>
	public void View() {
		if( Session.current.isMulti && Session.current.isPreparing ) {
			var m = LightWeightStateExtensions.LState<GameUI>( this );
			m.Enter<PreparingState>();
		} else if( Session.current.isFriendView ) {
			var m = LightWeightStateExtensions.LState<GameUI>( this );
			m.Enter<FriendViewState>();
		} else {
			LightWeightStateExtensions.LState<GameUI>( this ).Enter<NormalState>();
		}
	}

	public void ResultView() {
		LightWeightStateExtensions.LState<GameUI>( this ).Enter<ResultState>();
	}

	public void BetView() {
		LightWeightStateExtensions.LState<GameUI>( this ).Enter<BetState>();
	}

	public void Modify() {
		LightWeightStateExtensions.LState<GameUI>( this ).Enter<ModifyState>();
	}

	public void Edit() {
		LightWeightStateExtensions.LState<GameUI>( this ).Enter<EditState>();
	}

	public void Plot() {
		LightWeightStateExtensions.LState<GameUI>( this ).Enter<PlotState>();
	}

	public void BuyoutView() {
		LightWeightStateExtensions.LState<GameUI>( this ).Enter<BuyoutViewState>();
	}

	public void BuyoutSelect() {
		LightWeightStateExtensions.LState<GameUI>( this ).Enter<BuyoutSelectState>();
	}

	public void ChatView() {
		LightWeightStateExtensions.LState<GameUI>( this ).Enter<ChatViewState>();
	}

	public void ChatViewInPvP() {
		LightWeightStateExtensions.LState<GameUI>( this ).Enter<ChatPvPState>();
	}

	public void ChatViewInResult() {
		LightWeightStateExtensions.LState<GameUI>( this ).Enter<ChatResultState>();
	}

	/// <summary>
	/// Enters ActiveSkillState and binds the skill window to the building. use and cancel become
	/// the window's actions.
	/// </summary>
	public void ActiveSkillView( BuildingModel selected, Action use,Action cancel ) {
		LightWeightStateExtensions.LState<GameUI>( this ).Enter<ActiveSkillState>().SetUp( selected,m_elements,use,cancel );
	}


	/// <summary>
	/// 人口演出用
	/// </summary>
	/// <param name="value">数値</param>
	/// <param name="startPos">開始地点スクリーン座標</param>
	public void CreatePopulationSphere(int value, Vector3 startPos, Action onComplete) {
		// Loads the sphere prefab and parents it to the HUD. Its goal defaults to the population
		// icon.
		PopulationSphere sphere = ((GameObject)Instantiate( Resources.Load( "UI/PopulationNumberTrail" ) )).GetComponent<PopulationSphere>();
		// 親指定
		sphere.transform.parent = this.transform;
		sphere.transform.localScale = Vector3.one;

		// 処理先座標指定
		Transform anchorTransform = populationIcon.transform;
		// Team multiplay aims at the team's marker, found by using the team number as an index
		// into s_teamIds. PvP aims at the user's row in the rank list. A missing marker or row
		// keeps the icon as the goal.
		if( Session.current.isMulti ) {
			if(Session.current.isTeamMulti){
				var teamId = s_teamIds[ Session.current.GetTeamNumber( Session.current.user ) ];
				var target = TransformMarker.Retrieve(teamId);
				if(target != null){
					anchorTransform = target.transform;
				}
			}else{
				var tab = multiUI.PvPRankList.SearchTab( Session.current.user );
				if( tab != null ) {
					anchorTransform = tab.PeopleNumber.transform;
				}
			}
		}

		sphere.Setup(value,startPos,anchorTransform, populationAnchor.AnchorCamera, onComplete);
	}

	/// <summary>
	/// Indexed by Session.current.GetTeamNumber in CreatePopulationSphere; the array has two
	/// entries, so only 0 and 1 are valid indexes.
	/// </summary>
	static readonly string[] s_teamIds = new string[]{ "TEAM_GREEN_POPULATION", "TEAM_BLUE_POPULATION" };

	/// <summary>
	/// Ignored in multiplay. Any running effect is stopped and the root put back first. A 0→1 value
	/// tween over 0.5 s then drives OnUpdatePopulationEffect and ends with
	/// OnCompletePopulationEffect; iTween finds these methods by name, so renaming them silently
	/// stops the effect.
	/// </summary>
	public void PlayPopulationEffect(int value) {
		// マルチでは変更しない、PvPのアリーナやＬｉｓｔて表示
		if( Session.current.isMulti )
			return;

		iTween.StopByName( gameObject,"PopulationColorAnim" );
		populationRoot.transform.localPosition = m_populationRootDefaultLocalPosition;

		// The sign of value chooses the effect. Zero or more bounces the root upward; below zero
		// shakes it sideways and also spawns a red number.
		m_currentPopulationAnimeValue = value;
		iTween.ValueTo( gameObject,iTween.Hash(
					  "name","PopulationColorAnim",
					  "from",0f,"to",1f,"time",0.5f,
					  "onupdate","OnUpdatePopulationEffect",
					  "oncomplete","OnCompletePopulationEffect" ) );

		// 人口が減る場合
		if( m_currentPopulationAnimeValue < 0 ) {
			// 上下演出
			DrawPopulationInfo(m_currentPopulationAnimeValue);
		}
	}

	/// <summary>
	/// Spawns a number effect under the population icon, offset randomly by up to 5 units on each
	/// axis. Gains are green and losses red; both use the Jump move type.
	/// </summary>
	public void DrawPopulationInfo(int value) {
		// 文字からスタート
		UI_NumberEffect effect = ((GameObject)Instantiate( Resources.Load( "UI/UI_NumberEffect" ) )).GetComponent<UI_NumberEffect>();
		effect.transform.parent = populationIcon.transform;
		effect.transform.localPosition = Vector3.zero + new Vector3( UnityEngine.Random.Range( -5f,5f ),UnityEngine.Random.Range( -5f,5f ),0 );
		effect.transform.localScale = Vector3.one;

		// ゴールド増減演出指定
		UI_NumberEffect.MoveType moveType = UI_NumberEffect.MoveType.Jump;
		Color color = Color.green;
		if( value < 0 ) {
			moveType = UI_NumberEffect.MoveType.Jump;
			color = Color.red;
		}
		effect.Setup( value,moveType,color );
	}

	/// <summary>
	/// For gains, v = 1 − (1 − sin(πx))⁴ stretches the root vertically. x = 0 and x = 1 give v = 0,
	/// a scale of 1. x = 0.25 gives sin 0.707, 1 − 0.707 = 0.293, to the fourth power 0.0074, so v
	/// ≈ 0.993 and the scale ≈ 1.199. x = 0.5 gives the full 1.2. The curve rises fast and stays
	/// near the top.
	/// </summary>
	protected void OnUpdatePopulationEffect(float value) {
		if( m_currentPopulationAnimeValue >= 0 ) {
			// 数値が増えた場合は上に逃げてバウンドする
			var v = Mathf.Sin( value * 180f * Mathf.Deg2Rad );
			v = 1.0f - v;
			v *= v;
			v *= v;
			v = 1.0f - v;
			populationRoot.transform.localScale = new Vector3( 1,Mathf.Lerp( 1f,1.2f,v ),1 );
		}

		// For losses, the root is offset sideways by (1 − x)·3, switching sides on each update, so
		// the shake starts at 3 units and dies out at the end.
		if( m_currentPopulationAnimeValue < 0 ) {
			populationRoot.transform.localPosition = m_populationRootDefaultLocalPosition + new Vector3( (1f - value) * 3f,0,0 ) * (m_isLeftPopulationShake ? 1 : -1);
			m_isLeftPopulationShake = !m_isLeftPopulationShake;
		}

		// The people bar follows the view model's current people on every tween step.
		m_peopleBar.UpdatePopulation(viewModel.currentPeople);
	}

	/// <summary>
	/// Recalculates the user's population from their buildings before re-seeding the people bar.
	/// </summary>
	public void ResetPopulation() {
		facade.currentUser.population.Calculate( facade.currentUser,facade.currentUser.buildings );
		m_peopleBar.Initialize(viewModel.level,viewModel.currentPeople);
	}

	/// <summary>
	/// Puts the root back in place and sets the icon and gauge tints to white after any effect.
	/// </summary>
	protected void OnCompletePopulationEffect() {
		populationRoot.transform.localPosition = m_populationRootDefaultLocalPosition;

		// サークルの位置調整が面倒なのでシンプルに
		if( populationIcon != null )
			populationIcon.color = Color.white;
		if( populationProgressGauge != null )
			populationProgressGauge.color = Color.white;
	}

	/// <summary>
	/// Spawns the garbage object at pos under the HUD and puts tex on its first MeshRenderer, if it
	/// has one. The trash box is then activated and handed the object.
	/// </summary>
	public void ShotGarbage( Texture2D tex,Vector3 pos ) {
		ThrowGarbage garbage = ((GameObject)GameObject.Instantiate(Resources.Load("Common/ThrowGarbage"))).GetComponent<ThrowGarbage>();
		garbage.transform.position = pos;
		garbage.transform.parent = GameUI.Instance.transform;
		garbage.transform.localRotation = Quaternion.identity;
		garbage.transform.localScale = Vector3.one;

		MeshRenderer mr = garbage.GetComponentInChildren<MeshRenderer>();
		if( mr != null ) {
			mr.material.mainTexture = tex;
		}

		// 状況に応じてアニメーションする上にUIを配置してやる
		trashBox.gameObject.SetActive(true);
		trashBox.RequestThrowGarbage( garbage );
	}

	public void CaptureMob( Texture2D tex,Vector3 pos,Action onComplete ) {
		// 3d
		AnimalCapture capture = ((GameObject)GameObject.Instantiate( Resources.Load( "Common/AnimalCapture" ) )).GetComponent<AnimalCapture>();
		// The capture object is placed 1000 units along Vector3.back from pos, while Setup still
		// receives the unshifted pos.
		capture.transform.position = pos + Vector3.back * 1000;
		capture.transform.parent = GameUI.Instance.transform;
		capture.transform.localRotation = Quaternion.identity;
		capture.transform.localScale = Vector3.one;

		capture.Setup( pos,onComplete,tex );
	}

	/// <summary>
	/// Stops any running gold flash and tweens the gold text colour from col back to white over 0.5
	/// s, calling OnUpdateGoldColor by name. At value 0.5 the text is halfway between col and
	/// white.
	/// </summary>
	public void FlashGoldInfo( Color col ) {
		iTween.StopByName( gameObject,"GoldColorAnim" );
		m_goldAnimColor = col;
		iTween.ValueTo( gameObject,iTween.Hash(
					  "name","GoldColorAnim",
					  "from",0f,"to",1f,"time",0.5f,
					  "onupdate","OnUpdateGoldColor" ) );
	}

	/// <summary>
	/// The start colour of the current gold flash, set by FlashGoldInfo.
	/// </summary>
	Color m_goldAnimColor = Color.white;
	protected void OnUpdateGoldColor(float value) {
		if( goldCurrentValue != null ) {
			goldCurrentValue.color = Color.Lerp( m_goldAnimColor,Color.white,value );
		}
	}

	/// <summary>
	///
	/// 誕生日説明ポップアップ
	///
	/// </summary>
	public void ShowBirthDescriptionPanel(Panels panels) {
		// Next opens the birthday input and hides this panel. Closing hides it and raises
		// OnBirthFinished.
		var viewModel = new BirthDescViewModel();
		var panel = panels.Show<BirthSettingDescriptionPanel>("BirthDescriptionPanel",viewModel);
		viewModel.OnNext = () => {
			ShowBirthPanel(panels);
			panel.Hide();
		};
		viewModel.OnClose = () => {
			panel.Hide();
			OnBirthFinished.SafeInvoke();
		};

	}

	/// <summary>
	///
	/// 誕生日設定ポップアップ
	///
	/// </summary>
	void ShowBirthPanel(Panels panels) {
		// The panel is pre-filled with BirthModel.defaultBirthday. Next refuses a year or month
		// still at 0 with the invalid-birthday alert; otherwise it opens the confirmation.
		var viewModel = new BirthViewModel(false);
		var panel = panels.Show<BirthPanel>("BirthPanel",viewModel);
		var defaultBirth = BirthModel.defaultBirthday;
		panel.Set(defaultBirth);
		viewModel.OnClose = () => {
			panel.Hide();
			OnBirthFinished.SafeInvoke();
		};
		viewModel.OnNext = () => {
			if(panel.year == default(int) || panel.month == default(int)) {
				ShowAlertDialog(GameString.GetString(Message.Common_msg.PASSPORT_FAILD_INVALID_BIRTHDAY),() => { });
				return;
			}
			ShowBirthConfirmPanel(panels,panel);
		};
	}

	/// <summary>
	///
	/// 誕生日確認パネル表示。
	///
	/// </summary>
	void ShowBirthConfirmPanel(Panels panels,BirthPanel parent) {
		var viewModel = new VisitorConfirmViewModel();
		var year = parent.year;
		var month = parent.month;
		// The session user's birthday is set to the first day of the chosen month before the
		// server call. On success, the whole birth model is replaced by the response and pushed to
		// the login user.
		Session.current.user.birth.birthday = new DateTime(year,month,1);
		var panel = panels.Show<VisitorConfirmPanel>("BirthConfirmPanel",viewModel);

		viewModel.OnNext = () => {
			var api = new SetBirthDay(year,month);
			api.Request(
				(e,birth) => {
					// On an error, the alert's OK hides the input panel. The confirmation panel
					// stays open and OnBirthFinished is not raised.
					if(e.hasError) {
						ShowAlertDialog(e.message,() => {
							parent.Hide();
						});
						return;
					}
					Session.current.user.birth = birth;

					App.Main.Instance.UpdateLoginUserModel(Session.current.user);

					panel.Hide();
					parent.Hide();
					OnBirthFinished.SafeInvoke();
			} );
		};
		viewModel.OnClose = () => {
			panel.Hide();
			OnBirthFinished.SafeInvoke();
		};
	}

	#region 見た目的な状態管理
	/// <summary>
	/// Base for the HUD states. Each state lists the behaviours to hide; entering locks their
	/// controllers and leaving unlocks them. The controller list is built once from
	/// GetInvisiblesImpl and cached, and behaviours with no controller are dropped.
	/// </summary>
	abstract class GameUIState : LightWeightState<GameUI> {
		VisibilityController[] m_controllers;
		IEnumerable<VisibilityController> GetInvisibles() {
			// Because of the cache, the session conditions inside GetInvisiblesImpl are read only
			// on first use. Refresh clears the cache so they are read again.
			return m_controllers ?? (m_controllers = GetInvisiblesImpl().Select(elm => manager.GetVisibilityController(elm)).NotNull().ToArray());
		}

		protected abstract IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl();
		protected override void EnterImpl() {
			foreach( var c in GetInvisibles() ) {
				c.Lock();
			}
		}

		protected override void LeaveImpl() {
			foreach( var c in GetInvisibles() ) {
				c.Unlock();
			}
		}

		/// <summary>
		/// Unlocks with the old list, drops the cache, then locks with a freshly built list, so a
		/// change such as isMulti takes effect.
		/// </summary>
		public virtual void Refresh() {
			LeaveImpl();
			m_controllers = null;
			EnterImpl();
		}
	}

	/// <summary>
	/// The base play state. It hides the result, storage, buyout, active-skill, move and edit mode,
	/// and attack elements. Multiplay outside preparation also hides people and map, pseudo
	/// sessions hide gold and home, and any multiplay hides config.
	/// </summary>
	class NormalState : GameUIState	// Normal
	{ protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl() {
			yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
			yield return GameUIElement.Behaviour.STORAGE;
			yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
			yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
			if( Session.current.isMulti && !Session.current.isPreparing ) {
				yield return GameUIElement.Behaviour.PEOPLE;
				yield return GameUIElement.Behaviour.BTN_MAP;
			}
			if( Session.current.isPseudo ) {
				yield return GameUIElement.Behaviour.GOLD;
				yield return GameUIElement.Behaviour.BTN_HOME;
			}
			if( Session.current.isMulti ) yield return GameUIElement.Behaviour.BTN_CONFIG;
			yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
			yield return GameUIElement.Behaviour.MODE_MOVE;
			yield return GameUIElement.Behaviour.MODE_EDIT;
			yield return GameUIElement.Behaviour.BTN_EDIT;
			yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
		}
	}

	/// <summary>
	/// The visit view. It also hides the coin displays and the camera button; attack elements stay
	/// visible only in a rival city.
	/// </summary>
	class FriendViewState : GameUIState		// Visit
	{ protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl() {
			yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
			yield return GameUIElement.Behaviour.STORAGE;
			yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
			yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
			yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
			yield return GameUIElement.Behaviour.COIN;
			yield return GameUIElement.Behaviour.BCOIN;
			yield return GameUIElement.Behaviour.MODE_MOVE;
			yield return GameUIElement.Behaviour.MODE_EDIT;
			yield return GameUIElement.Behaviour.BTN_EDIT;
			if( Session.current.isMulti && !Session.current.isPreparing ) {
				yield return GameUIElement.Behaviour.PEOPLE;
				yield return GameUIElement.Behaviour.BTN_MAP;
			}
			if( Session.current.isPseudo )
				yield return GameUIElement.Behaviour.BTN_HOME;
			if(!Session.current.isRivalCity)
				yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
			yield return GameUIElement.Behaviour.BTN_CAMERA;
		}
	}

	/// <summary>
	/// Hides almost every button and readout while a multiplay match is preparing.
	/// </summary>
	class PreparingState : GameUIState		// 準備中
	{
		/// <summary>
		/// Refresh goes back through View, so once preparation ends the matching base state is
		/// entered instead of this list being locked again.
		/// </summary>
		public override void Refresh() {
			manager.View();
		}
		protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl() {

			yield return GameUIElement.Behaviour.BTN_EDIT;
			yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
			yield return GameUIElement.Behaviour.BTN_BUILD;
			yield return GameUIElement.Behaviour.EXTEND;
			yield return GameUIElement.Behaviour.BTN_HELP_PVP;
			yield return GameUIElement.Behaviour.BTN_MISSION;
			yield return GameUIElement.Behaviour.BTN_ITEM;
			yield return GameUIElement.Behaviour.BTN_CONFIG;
			yield return GameUIElement.Behaviour.BTN_MAP;
			yield return GameUIElement.Behaviour.BTN_PRESENT;
			yield return GameUIElement.Behaviour.PVP_INFO;
			yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
			yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
			yield return GameUIElement.Behaviour.COIN;
			yield return GameUIElement.Behaviour.BCOIN;
			yield return GameUIElement.Behaviour.GOLD;
			yield return GameUIElement.Behaviour.BTN_VIEW;
			yield return GameUIElement.Behaviour.PEOPLE;
			yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
			yield return GameUIElement.Behaviour.MODE_MOVE;
			yield return GameUIElement.Behaviour.MODE_EDIT;
			yield return GameUIElement.Behaviour.BTN_PICTURE;
			yield return GameUIElement.Behaviour.THANK_YOU;
			yield return GameUIElement.Behaviour.BTN_CAMERA;
			yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
		}
	}

	/// <summary>
	/// STORAGE is listed twice, so its controller is locked and unlocked twice. The chat window is
	/// hidden unless App.Main is in ResultTeamMultiState.
	/// </summary>
	class ResultState : GameUIState		// Resultview
	{ protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl() {
			yield return GameUIElement.Behaviour.BTN_BUILD;
			yield return GameUIElement.Behaviour.EXTEND;
			yield return GameUIElement.Behaviour.BTN_HELP_PVP;
			yield return GameUIElement.Behaviour.BTN_MISSION;
			yield return GameUIElement.Behaviour.BTN_ITEM;
			yield return GameUIElement.Behaviour.BTN_EDIT;
			yield return GameUIElement.Behaviour.BTN_CONFIG;
			yield return GameUIElement.Behaviour.STORAGE;
			yield return GameUIElement.Behaviour.BTN_PRESENT;
			yield return GameUIElement.Behaviour.BTN_MAP;
			yield return GameUIElement.Behaviour.PEOPLE;
			yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
			yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
			yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
			yield return GameUIElement.Behaviour.STORAGE;
			yield return GameUIElement.Behaviour.BTN_PVP;
			yield return GameUIElement.Behaviour.BTN_SLIDE;
			yield return GameUIElement.Behaviour.PVP_TIME;
			yield return GameUIElement.Behaviour.PVP_LOG;
			yield return GameUIElement.Behaviour.PVP_INFO;
			yield return GameUIElement.Behaviour.BTN_VIEW;
			yield return GameUIElement.Behaviour.GOLD;
			yield return GameUIElement.Behaviour.BTN_HOME;
			yield return GameUIElement.Behaviour.COIN;
			yield return GameUIElement.Behaviour.BCOIN;
			yield return GameUIElement.Behaviour.MODE_MOVE;
			yield return GameUIElement.Behaviour.MODE_EDIT;
			yield return GameUIElement.Behaviour.BTN_PICTURE;
			yield return GameUIElement.Behaviour.THANK_YOU;
			yield return GameUIElement.Behaviour.BTN_CAMERA;
			if(!(StateMachineExtensions.GetCurrentState<App.Main>(App.Main.Instance) is App.MainStates.ResultTeamMultiState)) {
				yield return GameUIElement.Behaviour.CHAT_WINDOW;
			}
			yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
			yield return GameUIElement.Behaviour.BTN_ATTACK;
		}
	}

	/// <summary>
	/// Same pattern as ResultState: STORAGE appears twice, and chat stays visible only in
	/// App.Main's ResultTeamMultiState.
	/// </summary>
	class BetState : GameUIState		// 賭け
	{ protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl() {
			yield return GameUIElement.Behaviour.BTN_BUILD;
			yield return GameUIElement.Behaviour.EXTEND;
			yield return GameUIElement.Behaviour.BTN_HELP_PVP;
			yield return GameUIElement.Behaviour.BTN_MISSION;
			yield return GameUIElement.Behaviour.BTN_ITEM;
			yield return GameUIElement.Behaviour.BTN_EDIT;
			yield return GameUIElement.Behaviour.BTN_CONFIG;
			yield return GameUIElement.Behaviour.STORAGE;
			yield return GameUIElement.Behaviour.BTN_PRESENT;
			yield return GameUIElement.Behaviour.BTN_MAP;
			yield return GameUIElement.Behaviour.PEOPLE;
			yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
			yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
			yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
			yield return GameUIElement.Behaviour.STORAGE;
			yield return GameUIElement.Behaviour.BTN_PVP;
			yield return GameUIElement.Behaviour.BTN_SLIDE;
			yield return GameUIElement.Behaviour.PVP_LOG;
			yield return GameUIElement.Behaviour.BTN_VIEW;
			yield return GameUIElement.Behaviour.GOLD;
			yield return GameUIElement.Behaviour.BTN_HOME;
			yield return GameUIElement.Behaviour.COIN;
			yield return GameUIElement.Behaviour.BCOIN;
			yield return GameUIElement.Behaviour.MODE_MOVE;
			yield return GameUIElement.Behaviour.MODE_EDIT;
			yield return GameUIElement.Behaviour.BTN_PICTURE;
			yield return GameUIElement.Behaviour.THANK_YOU;
			yield return GameUIElement.Behaviour.BTN_CAMERA;
			yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
			yield return GameUIElement.Behaviour.BTN_ATTACK;
			if(!(StateMachineExtensions.GetCurrentState<App.Main>(App.Main.Instance) is App.MainStates.ResultTeamMultiState)) {
				yield return GameUIElement.Behaviour.CHAT_WINDOW;
			}
		}
	}

	/// <summary>
	/// Leaves move mode visible while hiding edit mode. Multiplay outside preparation also hides
	/// people, home and storage.
	/// </summary>
	class ModifyState : GameUIState {		// Modify
		protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl() {
			yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
			yield return GameUIElement.Behaviour.BTN_BUILD;
			yield return GameUIElement.Behaviour.EXTEND;
			yield return GameUIElement.Behaviour.BTN_HELP_PVP;
			yield return GameUIElement.Behaviour.BTN_MISSION;
			yield return GameUIElement.Behaviour.BTN_ITEM;
			yield return GameUIElement.Behaviour.BTN_EDIT;
			yield return GameUIElement.Behaviour.BTN_CONFIG;
			yield return GameUIElement.Behaviour.BTN_PRESENT;
			yield return GameUIElement.Behaviour.BTN_MAP;
			yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
			yield return GameUIElement.Behaviour.BTN_VIEW;
			yield return GameUIElement.Behaviour.BTN_SLIDE;
			yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
			if( Session.current.isMulti && !Session.current.isPreparing ) {
				yield return GameUIElement.Behaviour.PEOPLE;
				yield return GameUIElement.Behaviour.BTN_HOME;
				yield return GameUIElement.Behaviour.STORAGE;
			}
			yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
			yield return GameUIElement.Behaviour.BTN_PVP;
			yield return GameUIElement.Behaviour.GOLD;
			yield return GameUIElement.Behaviour.COIN;
			yield return GameUIElement.Behaviour.BCOIN;
			yield return GameUIElement.Behaviour.BTN_PICTURE;
			yield return GameUIElement.Behaviour.THANK_YOU;
			yield return GameUIElement.Behaviour.MODE_EDIT;
			yield return GameUIElement.Behaviour.BTN_CAMERA;
			yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
			yield return GameUIElement.Behaviour.BTN_ATTACK;
		}
	}

	/// <summary>
	/// Hides both move and edit modes. People is hidden only in multiplay outside preparation.
	/// </summary>
	class PlotState : GameUIState		// Plot
	{ protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl() {
			yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
			yield return GameUIElement.Behaviour.BTN_BUILD;
			yield return GameUIElement.Behaviour.EXTEND;
			yield return GameUIElement.Behaviour.BTN_HELP_PVP;
			yield return GameUIElement.Behaviour.BTN_MISSION;
			yield return GameUIElement.Behaviour.BTN_ITEM;
			yield return GameUIElement.Behaviour.BTN_EDIT;
			yield return GameUIElement.Behaviour.BTN_CONFIG;
			yield return GameUIElement.Behaviour.STORAGE;
			yield return GameUIElement.Behaviour.BTN_PRESENT;
			yield return GameUIElement.Behaviour.BTN_MAP;
			yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
			yield return GameUIElement.Behaviour.BTN_VIEW;
			yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
			yield return GameUIElement.Behaviour.BTN_SLIDE;
			yield return GameUIElement.Behaviour.BTN_PVP;
			yield return GameUIElement.Behaviour.BTN_HOME;
			yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
			yield return GameUIElement.Behaviour.MODE_MOVE;
			yield return GameUIElement.Behaviour.MODE_EDIT;
			yield return GameUIElement.Behaviour.BTN_PICTURE;
			yield return GameUIElement.Behaviour.THANK_YOU;
			if( Session.current.isMulti && !Session.current.isPreparing )
				yield return GameUIElement.Behaviour.PEOPLE;
			yield return GameUIElement.Behaviour.BTN_CAMERA;
			yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
			yield return GameUIElement.Behaviour.BTN_ATTACK;
		}
	}

	/// <summary>
	/// Leaves MODE_EDIT visible. BTN_EDIT stays visible only while layouting, and the chat window
	/// is hidden.
	/// </summary>
	class EditState : GameUIState		// Edit
	{ protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl() {
			yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
			yield return GameUIElement.Behaviour.BTN_BUILD;
			yield return GameUIElement.Behaviour.EXTEND;
			yield return GameUIElement.Behaviour.BTN_HELP_PVP;
			yield return GameUIElement.Behaviour.BTN_MISSION;
			yield return GameUIElement.Behaviour.BTN_ITEM;
			yield return GameUIElement.Behaviour.BTN_CONFIG;
			yield return GameUIElement.Behaviour.STORAGE;
			yield return GameUIElement.Behaviour.BTN_PRESENT;
			yield return GameUIElement.Behaviour.BTN_MAP;
			yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
			yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
			yield return GameUIElement.Behaviour.BTN_SLIDE;
			yield return GameUIElement.Behaviour.BTN_PVP;
			yield return GameUIElement.Behaviour.BTN_HOME;
			yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
			yield return GameUIElement.Behaviour.GOLD;
			yield return GameUIElement.Behaviour.COIN;
			yield return GameUIElement.Behaviour.BCOIN;
			yield return GameUIElement.Behaviour.MODE_MOVE;
			yield return GameUIElement.Behaviour.BTN_PICTURE;
			yield return GameUIElement.Behaviour.THANK_YOU;
			if( Session.current.isMulti && !Session.current.isPreparing )
				yield return GameUIElement.Behaviour.PEOPLE;
			if( !Session.current.isLayouting )
				yield return GameUIElement.Behaviour.BTN_EDIT;
			yield return GameUIElement.Behaviour.BTN_CAMERA;
			yield return GameUIElement.Behaviour.CHAT_WINDOW;
			yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
			yield return GameUIElement.Behaviour.BTN_ATTACK;
		}
	}

	/// <summary>
	/// Keeps the coin displays, the view button and people visible while viewing buyouts.
	/// </summary>
	class BuyoutViewState : GameUIState		// 買収ビュー
	{ protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl() {
			yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
			yield return GameUIElement.Behaviour.BTN_BUILD;
			yield return GameUIElement.Behaviour.EXTEND;
			yield return GameUIElement.Behaviour.BTN_HELP_PVP;
			yield return GameUIElement.Behaviour.BTN_MISSION;
			yield return GameUIElement.Behaviour.BTN_ITEM;
			yield return GameUIElement.Behaviour.BTN_EDIT;
			yield return GameUIElement.Behaviour.BTN_CONFIG;
			yield return GameUIElement.Behaviour.STORAGE;
			yield return GameUIElement.Behaviour.BTN_PRESENT;
			yield return GameUIElement.Behaviour.BTN_MAP;
			yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
			yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
			yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
			yield return GameUIElement.Behaviour.GOLD;
			yield return GameUIElement.Behaviour.BTN_HOME;
			yield return GameUIElement.Behaviour.BTN_SLIDE;
			yield return GameUIElement.Behaviour.MODE_MOVE;
			yield return GameUIElement.Behaviour.MODE_EDIT;
			yield return GameUIElement.Behaviour.BTN_PICTURE;
			yield return GameUIElement.Behaviour.THANK_YOU;
			yield return GameUIElement.Behaviour.BTN_CAMERA;
			yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
		}
	}

	/// <summary>
	/// BTN_SLIDE is listed twice, so its controller is locked and unlocked twice.
	/// </summary>
	class BuyoutSelectState : GameUIState		// 買収選択
	{
		protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl() {
			yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
			yield return GameUIElement.Behaviour.BTN_BUILD;
			yield return GameUIElement.Behaviour.EXTEND;
			yield return GameUIElement.Behaviour.BTN_HELP_PVP;
			yield return GameUIElement.Behaviour.BTN_MISSION;
			yield return GameUIElement.Behaviour.BTN_ITEM;
			yield return GameUIElement.Behaviour.BTN_EDIT;
			yield return GameUIElement.Behaviour.BTN_CONFIG;
			yield return GameUIElement.Behaviour.STORAGE;
			yield return GameUIElement.Behaviour.BTN_PRESENT;
			yield return GameUIElement.Behaviour.BTN_MAP;
			yield return GameUIElement.Behaviour.BTN_PVP;
			yield return GameUIElement.Behaviour.BTN_VIEW;
			yield return GameUIElement.Behaviour.BTN_SLIDE;
			yield return GameUIElement.Behaviour.PEOPLE;
			yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
			yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
			yield return GameUIElement.Behaviour.GOLD;
			yield return GameUIElement.Behaviour.BTN_HOME;
			yield return GameUIElement.Behaviour.BTN_SLIDE;
			yield return GameUIElement.Behaviour.MODE_MOVE;
			yield return GameUIElement.Behaviour.MODE_EDIT;
			yield return GameUIElement.Behaviour.BTN_PICTURE;
			yield return GameUIElement.Behaviour.THANK_YOU;
			yield return GameUIElement.Behaviour.BTN_CAMERA;
			yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
			yield return GameUIElement.Behaviour.BTN_ATTACK;
		}

		/// <summary>
		/// Unlights the selected branch before unlocking, so whichever path leaves the selection
		/// also clears the highlight.
		/// </summary>
		protected override void LeaveImpl() {
			Instance.CloseBuyoutWindow();
			base.LeaveImpl();
		}
	}

	/// <summary>
	/// Hides the coin displays and most buttons but not the chat window, people or the thank-you
	/// display.
	/// </summary>
	class ChatViewState : GameUIState		// チャットウィンドウが出ている
	{ protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl() {
			yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
			yield return GameUIElement.Behaviour.BTN_BUILD;
			yield return GameUIElement.Behaviour.EXTEND;
			yield return GameUIElement.Behaviour.BTN_HELP_PVP;
			yield return GameUIElement.Behaviour.BTN_MISSION;
			yield return GameUIElement.Behaviour.BTN_ITEM;
			yield return GameUIElement.Behaviour.BTN_EDIT;
			yield return GameUIElement.Behaviour.BTN_CONFIG;
			yield return GameUIElement.Behaviour.STORAGE;
			yield return GameUIElement.Behaviour.BTN_PRESENT;
			yield return GameUIElement.Behaviour.BTN_MAP;
			yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
			yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
			yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
			yield return GameUIElement.Behaviour.GOLD;
			yield return GameUIElement.Behaviour.COIN;
			yield return GameUIElement.Behaviour.BCOIN;
			yield return GameUIElement.Behaviour.BTN_HOME;
			yield return GameUIElement.Behaviour.BTN_SLIDE;
			yield return GameUIElement.Behaviour.MODE_MOVE;
			yield return GameUIElement.Behaviour.MODE_EDIT;
			yield return GameUIElement.Behaviour.BTN_PICTURE;
			yield return GameUIElement.Behaviour.BTN_CAMERA;
			yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
		}
	}

	/// <summary>
	/// Like ChatViewState, but also hides people and the PvP log.
	/// </summary>
	class ChatPvPState : GameUIState		// 対人チャット
	{ protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl() {
			yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
			yield return GameUIElement.Behaviour.BTN_BUILD;
			yield return GameUIElement.Behaviour.EXTEND;
			yield return GameUIElement.Behaviour.BTN_HELP_PVP;
			yield return GameUIElement.Behaviour.BTN_MISSION;
			yield return GameUIElement.Behaviour.BTN_ITEM;
			yield return GameUIElement.Behaviour.BTN_EDIT;
			yield return GameUIElement.Behaviour.BTN_CONFIG;
			yield return GameUIElement.Behaviour.STORAGE;
			yield return GameUIElement.Behaviour.BTN_PRESENT;
			yield return GameUIElement.Behaviour.BTN_MAP;
			yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
			yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
			yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
			yield return GameUIElement.Behaviour.GOLD;
			yield return GameUIElement.Behaviour.COIN;
			yield return GameUIElement.Behaviour.BCOIN;
			yield return GameUIElement.Behaviour.BTN_HOME;
			yield return GameUIElement.Behaviour.BTN_SLIDE;
			yield return GameUIElement.Behaviour.MODE_MOVE;
			yield return GameUIElement.Behaviour.MODE_EDIT;
			yield return GameUIElement.Behaviour.BTN_PICTURE;
			yield return GameUIElement.Behaviour.BTN_CAMERA;
			yield return GameUIElement.Behaviour.PEOPLE;
			yield return GameUIElement.Behaviour.PVP_LOG;
			yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
		}
	}

	/// <summary>
	/// Like ResultState, but the chat window stays visible and attack elements and the result back
	/// button are not listed.
	/// </summary>
	class ChatResultState : GameUIState		// 対人チャット（リザルトから
	{ protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl() {
			yield return GameUIElement.Behaviour.BTN_BUILD;
			yield return GameUIElement.Behaviour.EXTEND;
			yield return GameUIElement.Behaviour.BTN_HELP_PVP;
			yield return GameUIElement.Behaviour.BTN_MISSION;
			yield return GameUIElement.Behaviour.BTN_ITEM;
			yield return GameUIElement.Behaviour.BTN_EDIT;
			yield return GameUIElement.Behaviour.BTN_CONFIG;
			yield return GameUIElement.Behaviour.STORAGE;
			yield return GameUIElement.Behaviour.BTN_PRESENT;
			yield return GameUIElement.Behaviour.BTN_MAP;
			yield return GameUIElement.Behaviour.PEOPLE;
			yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
			yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
			yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
			yield return GameUIElement.Behaviour.STORAGE;
			yield return GameUIElement.Behaviour.BTN_PVP;
			yield return GameUIElement.Behaviour.BTN_SLIDE;
			yield return GameUIElement.Behaviour.PVP_TIME;
			yield return GameUIElement.Behaviour.PVP_LOG;
			yield return GameUIElement.Behaviour.PVP_INFO;
			yield return GameUIElement.Behaviour.BTN_VIEW;
			yield return GameUIElement.Behaviour.GOLD;
			yield return GameUIElement.Behaviour.BTN_HOME;
			yield return GameUIElement.Behaviour.COIN;
			yield return GameUIElement.Behaviour.BCOIN;
			yield return GameUIElement.Behaviour.MODE_MOVE;
			yield return GameUIElement.Behaviour.MODE_EDIT;
			yield return GameUIElement.Behaviour.BTN_PICTURE;
			yield return GameUIElement.Behaviour.THANK_YOU;
			yield return GameUIElement.Behaviour.BTN_CAMERA;
			yield return GameUIElement.Behaviour.BTN_ATTACK;
		}
	}

	/// <summary>
	/// The state used while an active skill is being chosen. It remembers the building that invoked
	/// it until the state is left.
	/// </summary>
	class ActiveSkillState : GameUIState {		// ActiveSkill展開時
		Models.BuildingModel m_invokeBuilding;
		public Models.BuildingModel invokeBuilding {
			get {
				return m_invokeBuilding;
			}
		}

		protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl() {
			yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
			yield return GameUIElement.Behaviour.BTN_BUILD;
			yield return GameUIElement.Behaviour.EXTEND;
			yield return GameUIElement.Behaviour.BTN_HELP_PVP;
			yield return GameUIElement.Behaviour.BTN_MISSION;
			yield return GameUIElement.Behaviour.BTN_ITEM;
			yield return GameUIElement.Behaviour.BTN_EDIT;
			yield return GameUIElement.Behaviour.BTN_CONFIG;
			yield return GameUIElement.Behaviour.STORAGE;
			yield return GameUIElement.Behaviour.BTN_PRESENT;
			yield return GameUIElement.Behaviour.BTN_MAP;
			yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
			yield return GameUIElement.Behaviour.BTN_PVP;
			yield return GameUIElement.Behaviour.BTN_VIEW;
			yield return GameUIElement.Behaviour.BTN_SLIDE;
			yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
			yield return GameUIElement.Behaviour.MODE_MOVE;
			yield return GameUIElement.Behaviour.MODE_EDIT;
			yield return GameUIElement.Behaviour.BTN_PICTURE;
			yield return GameUIElement.Behaviour.THANK_YOU;
			yield return GameUIElement.Behaviour.BTN_HOME;
			if( Session.current.isMulti && !Session.current.isPreparing )
				yield return GameUIElement.Behaviour.PEOPLE;
			yield return GameUIElement.Behaviour.BTN_CAMERA;
			yield return GameUIElement.Behaviour.CHAT_WINDOW;
			yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
			yield return GameUIElement.Behaviour.BTN_ATTACK;
		}

		/// <summary>
		/// Remembers the building and binds a new ActiveSkillWindowViewModel, built from the HUD's
		/// GameViewModel, to the ACTIVESKILL_WINDOW element. use and cancel are wrapped to run when
		/// the window raises OnUse or OnCancel. ActiveSkillView calls this right after Enter.
		/// </summary>
		public void SetUp( Models.BuildingModel selectBuilding,GameUIElement[] elements,Action use,Action cancel ) {
			m_invokeBuilding = selectBuilding;

			var element = elements.FirstOrDefault( x => x.behaviour == GameUIElement.Behaviour.ACTIVESKILL_WINDOW );
			var model = new ActiveSkillWindowViewModel( manager.viewModel,selectBuilding );
			model.OnUse += () => use();
			model.OnCancel += () => cancel();
			element.GetComponent<Binders.BindingContext>().viewModel = model;
		}

		/// <summary>
		/// Clears the remembered building before unlocking.
		/// </summary>
		protected override void LeaveImpl() {
			m_invokeBuilding = null;
			base.LeaveImpl();
		}
	}
	#endregion
}
