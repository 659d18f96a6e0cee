/*
 * A store panel with a spinner menu of category groups, a scrolling list of item tabs for the
 * chosen category, and a separate list of gold purchase tabs. When the panel is shown it builds a
 * StoreViewModel, then fills either the exchange list (after ShowGold set m_initExchange) or the
 * category at the remembered menu index. Each list is filled by an IEnumerator builder kept in
 * m_buildShowEnum. Update steps that builder within a per-frame time budget and pauses on
 * ForceYield while a server call is pending, whereas the ShowBuilding overloads run it to the end
 * at once. Gold purchases pass through CheckCanPurchase, and the native buy callbacks clear
 * m_processing afterwards. The tutorial lockers turn off the panel's own colliders and limit
 * Select to one unlocked item or to land.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core;
using President;
using President.App;
using President.Grid;
using President.Tutorial;
using President.Tweening;
using President.Models;
using Assets.President.ViewModels;
using President.Models.Apis;
using President.Models.Defs;
using President.Models.WebPage;
using President.ViewModels;
using President.Views;
using President.Binders;
using Message;
using Range = President.Range;

[HideOthers]
[UnselectGrid]
public class PanelBuild : Panel
{
	public GameObject BuildingMenu;
	public GameObject BuildingContext;
	public Scroller BuildingList;
	public GameObject ExchangeContext;
	public Scroller ExchangeList;
	private GameObject m_buildingTab;
	private GameObject m_trainingTab;
	private GameObject m_goldCostBuildingTab;
	private GameObject m_chargeTab;
	/// <summary>
	/// Starts at -1 and is set by the builders. isCategoryClosed is true only when this is 0, which
	/// BuildShowGacha sets while the gacha is locked.
	/// </summary>
	private int m_itemNum = -1;
	/// <summary>
	/// Reported through categoryOpenExp. It holds the lock scene's people value for a locked gacha,
	/// or the first matching store's required people for a normal category.
	/// </summary>
	private int m_itemOpenExp = 1000;
	public float BuildingTabWidth = 170;
	public Vector3 BuildingTabOffset = new Vector3(40, 0, 0);
	public float EventTabWidth = 420;
	public Vector3 EventTabOffset = new Vector3(-85, 0, 0);
	public float TrainingTabWidth = 360;
	public Vector3 TrainingTabOffset = new Vector3(-85, 0, 0);

	public UIAnimationParameter Animation;

	public event System.Action OnSelect;
	public event System.Action OnSelectGacha;
	public event System.Action OnGoldTos;
	public event System.Action OnTerm;
	public event System.Action OnComTrans;
	public event System.Action OnPayment;
	public System.Action OnGachaResetLoading;
	public System.Action OnEndGachaResetLoading;
	public event System.Action<StoreCategoryGroupDef> OnChangeCategory;
	public event System.Action<string> OnShowNews;

	private StoreViewModel m_model;
	private IStoreDef m_highlightBuilding;
	private IEnumerator m_buildShowEnum;
	private bool m_initExchange = false;
	/// <summary>
	/// These three are static, so the menu index and scroll position outlive a single panel
	/// instance. OnPanelHided saves them and OnPanelShowing restores them.
	/// </summary>
	private static int s_menuIndex;
	private static float s_scroll;
	private static float s_scrollSize;
	private int m_gachaLockPeople = 0;
	private SceneDef m_gachaLockScene = null;
	private GachaListModel m_gachaList = null;
	private President.Tweening.TweeningContext<float> m_scrollAnimation;
	/// <summary>
	/// True only while the lock scene exists, the current user has not finished it, it is not the
	/// scene now playing, and the OPEN_GACHA feature is available. All four conditions must hold.
	/// </summary>
	public bool isGachaLocked
	{
		get
		{
			return m_gachaLockScene != null
				&& !m_gachaLockScene.IsFinish(GridFacade.Instance.currentUser)
				&& !TutorialController.Instance.IsCurrentScene(m_gachaLockScene)
				&& GridFacade.Instance.features[FeatureType.OPEN_GACHA].isAvailable;
		}
	}

	private BoxCollider[] m_selfColliders;
	/// <summary>
	/// Compares the effective or team level from userLevel with the configured threshold for
	/// opening the extend area.
	/// </summary>
	public bool isExtendAreaLocked
	{
		get
		{
			return this.userLevel < ConstantsDef.Instance.openExtendAreaLevel;
		}
	}

	Panels m_panels = new Panels();

	protected void Awake()
	{
		// Gathered once here. tutorialAllLocker later disables every one of them to stop scrolling
		// and taps.
		m_selfColliders = GetComponentsInChildren<BoxCollider>();
		BuildingList.OnStartScroll += OnStartScroll;
		BuildingList.OnEndScroll += OnEndScroll;
		// Subscribed in Awake and removed in OnDestroy, so purchase results reach this panel for
		// its whole lifetime, even while it is hidden.
		NativeReceiver.Instance.OnBuyItem += OnBuyItem;
		NativeReceiver.Instance.OnFailedToBuyItem += OnFailedToBuyItem;

		if (this.m_gachaLockScene == null)
		{
			// When the scene is missing, or has no PeopleCondition, m_gachaLockPeople stays 0 and
			// isGachaLocked is false because the scene is null.
			this.m_gachaLockScene = Def<SceneDef>.GetAll().FirstOrDefault (x => x.name == "TUTORIAL_ROULETTE_INSTRUCTION");
			if (this.m_gachaLockScene == null)
			{
				return;
			}
			var orDefault = this.m_gachaLockScene.conditions.OfType<PeopleCondition> ().FirstOrDefault ();
			if (orDefault == null) {
				return;
			}
			this.m_gachaLockPeople = orDefault.value;
		}
	}

	protected void OnDestroy()
	{
		NativeReceiver.Instance.OnBuyItem -= OnBuyItem;
		NativeReceiver.Instance.OnFailedToBuyItem -= OnFailedToBuyItem;
	}

	private void OnStartScroll()
	{
		// Stops any running scale tween first so two tweens never write the tab scale in the same
		// frame.
		if (m_scrollAnimation != null) m_scrollAnimation.Stop();
		m_scrollAnimation =
			this.Tween01().Duration(0.5f).OnUpdate(x =>
				{
					// Squeezes every visible tab horizontally toward 0.8. For example, a tween
					// value of 0.5 gives a scale of (0.9, 1, 1).
					var scale = Vector3.Lerp(Vector3.one, new Vector3(0.8f, 1f, 1f), x);
					foreach (var obj in BuildingList.GetObjects()) { obj.transform.UpdateLocalScale(scale); }
				})
				.Curve(President.Tweening.Methods.easeOutBack)
				.Invoke();
	}

	private void OnEndScroll()
	{
		if (m_scrollAnimation != null) m_scrollAnimation.Stop();
		m_scrollAnimation =
			this.Tween01().Duration(0.7f).OnUpdate(x =>
				{
					// The reverse of OnStartScroll. It restores width 1 over 0.7 s, starting from
					// the squeezed 0.8.
					var scale = Vector3.Lerp(new Vector3(0.8f, 1f, 1f), Vector3.one, x);
					foreach (var obj in BuildingList.GetObjects()) { obj.transform.UpdateLocalScale(scale); }
				})
				.Curve(President.Tweening.Methods.easeOutBack)
				.Invoke();
	}

	protected override void Discard()
	{
		BuildingList.Discard();
		BuildingMenu.GetComponent<SpinnerBinder>().Discard();
	}

	protected override void OnPanelShowing()
	{
		// A saved index of 0 or less also drops the saved scroll, so the restored scroll position
		// applies only to a non-first category.
		if (s_menuIndex <= 0)
		{
			s_menuIndex = 0;
			s_scroll = 0;
		}

		// Dropping the cached list makes BuildShowGacha fetch the gacha list again on every
		// showing.
		this.m_gachaList = null;
		if (m_initExchange)
		{
			// ゴールド購入画面を表示
			var walletVM = new WalletViewModel(GridFacade.Instance.currentUser);
			this.GetComponent<BindingContext>().SetViewModel(walletVM);
			m_model = new StoreViewModel(GridFacade.Instance.currentUser ,this);
			m_model.isShowTerms = true;
			m_model.isShowVipBonuses = true;
			this.GetComponent<BindingContext>().SetViewModel(m_model);
			// In exchange mode the terms pages open as web views inside this panel. The other
			// branch forwards them to this panel's listeners instead.
			m_model.OnGoldTos += () => ShowWebView(new GoldTOS());
			m_model.OnComTrans += () => ShowWebView(new CommercialTransactions());
			m_model.OnPayment += () => ShowWebView(new FundSettlement());
			// OnPanelHided chooses which handler to remove by the same m_initExchange flag. The
			// flag therefore has to keep its value between showing and hiding.
			NativeReceiver.Instance.OnOpenTerm += OpenTerm;
		}
		else
		{
			// 課金一覧画面を閉じてから建物メニューを復活したとき
			BuildingMenu.GetComponent<Spinner>().ScrollTo(s_menuIndex, true);
			m_model = new StoreViewModel(GridFacade.Instance.currentUser ,this);
			m_model.OnGoldTos = () => OnGoldTos.SafeInvoke();
			m_model.OnComTrans = () => OnComTrans.SafeInvoke();
			m_model.OnPayment = () => OnPayment.SafeInvoke();
			NativeReceiver.Instance.OnOpenTerm += InvokeOpenTerm;
			// Restores the saved scroll only when it is non-zero. The size is passed along so the
			// list can place the position against the same content length.
			if (Math.Abs(s_scroll) > 0) { BuildingList.SetDefaultPos(s_scroll, s_scrollSize); }
			this.GetComponent<BindingContext>().SetViewModel(m_model);
			// Clears any highlight. ShowBuilding(IStoreDef) sets it again after showing when a tab
			// should be highlighted.
			m_highlightBuilding = null;
			// BuildShow only assigns the builder. Update then runs it over the following frames.
			BuildShow(null);
		}
		base.OnPanelShowing();
	}

	/// <summary>
	/// 画面表示と同時に規約確認ボタンを押下させる場合はこちらを使用
	/// </summary>
	public void OpenTerm()
	{
		ShowWebView(new TermsOfService());
	}

	/// <summary>
	/// 画面非表示も含めて規約確認ボタン押下を代行する場合はこちらを使用
	/// </summary>
	public void InvokeOpenTerm()
	{
		OnTerm.SafeInvoke();
	}

	PanelWebView m_panelWebView;
	private void ShowWebView(IWebPage page)
	{
		// Back and close do the same thing. Both destroy the web view and hide the panel kept in
		// m_panelWebView, which is the most recent one shown.
		var viewModel = new WebViewViewModel(page.title);
		viewModel.OnRequestClose += () =>
		{
			m_panelWebView.DestroyWebView();
			m_panelWebView.Hide();
		};
		viewModel.OnRequestBack += () =>
		{
			m_panelWebView.DestroyWebView();
			m_panelWebView.Hide();
		};
		m_panelWebView = PanelManager.Instance.Show<PanelWebView>(page.panelPrefab, viewModel);
		m_panelWebView.PanelShowed += () =>
		{
			// Setup waits for PanelShowed so the web view is created after the panel is visible.
			// Messages from setup are ignored.
			President.App.MainStates.SetUpStates.WebViewState.WebViewSetUp(m_panelWebView, page, msg => { });
		};
	}

	protected override void OnPanelHided(bool temporary)
	{
		// Saved here for the next OnPanelShowing, even when the panel hides only temporarily.
		s_scroll = BuildingList.ScrollPosition.x;
		s_scrollSize = BuildingList.ScrollSize;
		if (m_initExchange)
		{
			NativeReceiver.Instance.OnOpenTerm -= OpenTerm;
		}
		else
		{
			NativeReceiver.Instance.OnOpenTerm -= InvokeOpenTerm;
		}
		base.OnPanelHided(temporary);
	}

	protected void Close()
	{
		Debug.Log("Close");
		// Clears the flag set by ShowExchangeCash and ShowGold, then freezes the list before
		// hiding.
		isDontRebootable = false;
		BuildingList.Freeze();
		Hide();
	}

	protected override void Update()
	{
		// Budget of about one 60 fps frame. The loop advances the builder until it ends, yields a
		// ForceYield (usually while waiting on a server reply), or the timer runs out. Other
		// yielded values, such as null, keep the loop going within the budget.
		var timer = new DispatchingTimer(0.016666668f);
		while (m_buildShowEnum != null && timer.IsValid)
		{
			if (!m_buildShowEnum.MoveNext())
			{
				m_buildShowEnum = null;
				break;
			}

			if (m_buildShowEnum.Current is ForceYield)
			{
				break;
			}
		}

		base.Update();
	}

	protected LevelDef userLevel
	{
		get
		{
			var user = GridFacade.Instance.currentUser;
			// In a team multiplayer session the store follows the team's level instead of the
			// user's effective level.
			var isTeamBattle = Session.current.isTeamMulti;
			return isTeamBattle ? user.GetTeam().level.ToLevel() : user.effectiveLevel;
		}
	}

	IEnumerator BuildShowExchange(System.Action callback = null)
	{
		// Adds one charge tab per purchase model in a single step, then calls the callback.
		var purches = Singleton<PurchaseListManager>.I.purchaseList;
		foreach (var purchas in purches)
		{
			AddPurchaseTab(purchas);
		}
		if(callback != null) callback();
		yield break;
	}

	IEnumerator BuildShowGacha(System.Action callback = null, GachaViewModel.GachaType type = GachaViewModel.GachaType.NORMAL)
	{
		// Gacha pages hide both the terms rows and the shared buyable count.
		this.m_model.isShareBuyableCount = false;
		this.m_model.isShowTerms = false;
		this.m_model.isShowTermsBottom = false;
		bool isLockCheckFinish = false;
		if (isGachaLocked)
		{
			// Locked gacha: a count of 0 marks the category closed, and the lock scene's people
			// value becomes the requirement shown. The callback is not called on this path.
			m_itemNum = 0;
			m_itemOpenExp = this.m_gachaLockPeople;
			this.m_model.SetDirty();
			yield break;
		}

		m_itemNum = 1;
		this.m_model.SetDirty();

		if (this.m_gachaList == null)
		{
			// On a server error an alert is shown, but the wait still ends. m_gachaList then stays
			// null and no gacha view model is made.
			Singleton<HttpManager>.Current.GachaList((e, m) =>
				{
					if(!e.hasError) this.m_gachaList = m;
					else GameUI.Instance.ShowAlertDialog(e, () => {});

					isLockCheckFinish = true;
				});
			while (!isLockCheckFinish)
			{
				// ForceYield makes Update hand control back at once, so the wait costs one step
				// per frame.
				yield return new ForceYield();
				continue;
			}
		}

		// The gacha is matched to the selected category by categoryGroupId. With no match,
		// m_model.gacha stays at the null that Menu set.
		var category = this.m_model.menuCategoryGroups[s_menuIndex];
		var gacha = this.m_gachaList != null ? this.m_gachaList.gachas.FirstOrDefault(g => g.categoryGroupId == category.id) : null;
		if(gacha != null)
		{
			this.m_model.gacha = new GachaViewModel(gacha, type, this.m_model, this);
			this.m_model.OnGacha = () => OnSelectGacha.SafeInvoke();
			this.m_model.SetDirty();
		}

		if (callback != null) { callback(); }
	}

	IEnumerator BuildShowEvent(System.Action callback = null)
	{
		this.m_itemNum = 1;
		this.m_model.SetDirty();

		// The category's id is the key for the event store request.
		var category = this.m_model.menuCategoryGroups[s_menuIndex];

		var checkFinish = false;
		List<EventStoreModel> building = null;
		// The builder blocks at the loop below until this callback sets checkFinish.
		Singleton<HttpManager>.Current.GetEventStoreItems(category.id, m =>
			{
				building = m;
				checkFinish = true;
			});
		while (!checkFinish)
		{
			yield return new ForceYield();
			continue;
		}

		UnityEngine.GameObject bindObj = null;

		foreach (var item in building)
		{
			bindObj = null;
			var user = GridFacade.Instance.currentUser;
			var eventItem = item;
			// The first callback adds an "animation" child. The second loads the EventTab prefab
			// from PrefabCache and parents it under the tab's first child. The third hands the
			// prefab back to the cache and parents it to invalidObjectRoot.
			var ctx = DynamicScrollContent.Acquire(LayerMask.NameToLayer("GameUI"), "EventTab", new Rect(-100, -100, 200, 200), item, tabGo =>
				{
					var anim = new GameObject("animation");
					anim.transform.parent = tabGo.transform;
					anim.transform.localPosition = Vector3.zero;
				},
				tabGo =>
				{
					var eventRes = Resources.Load ("Panels/EventTab") as GameObject;
					bindObj = (GameObject)Singleton<PrefabCache>.Instance.Acquire(eventRes, new Vector3(), new Quaternion());
					bindObj.SetActiveWeak(true);
					bindObj.transform.parent = tabGo.transform.GetChild(0);
					bindObj.transform.localPosition = Vector3.zero;
					bindObj.transform.localScale = Vector3.one;
					//EventTabを表示
					var vm = new EventStoreItemViewModel (user, eventItem, eventItem.storeItems.First().storeDef,GridFacade.Instance.features);
					vm.OnSelect += () => Select(vm);
					vm.OnSelectEventAnnouncement += () => OnShowNews.SafeInvoke(eventItem.announcementUrl);
					bindObj.GetComponent<BindingContext>().SetViewModel(vm);
				},
				tabGo =>
				{
					Singleton<PrefabCache>.Instance.Release(bindObj);
					bindObj.SetActiveWeak(false);
					bindObj.transform.parent = Singleton<PrefabCache>.Instance.invalidObjectRoot;
				});
			BuildingList.AddClonedObjectWithoutResetPosition(ctx.gameObject, EventTabWidth, EventTabOffset);

			// Store items from index 1 on become ordinary building tabs. An item whose quantity is
			// 0 is locked with its openConditionText, while any other quantity passes null and
			// stays unlocked.
			for (var i = 1; i < eventItem.storeItems.Count; i++)
				{
				var storeItem = eventItem.storeItems [i];
				AddBuildingTab(storeItem.storeDef,storeItem.quantity!=0?null:storeItem.openConditionText);
			}
		}

		if (callback != null) { callback(); }
	}

	IEnumerator BuildShowCategory(System.Action callback = null)
	{
		var levelDef = userLevel;
		var building = null as List<IStoreDef>;
		var cache = null as List<IStoreDef>;
		var category = this.m_model.menuCategoryGroups[s_menuIndex];
		var user = GridFacade.Instance.currentUser;
		var limit = GridFacade.Instance.session.storeLimit;

		var storeList = null as IEnumerable<IStoreDef>;
		// For SWEET and the BABY types, storeList stays null. The later steps skip these types, so storeList
		// is never read for them.
		if (category.type == CategoryType.SWEET || category.type == CategoryType.BABY_A
			|| category.type == CategoryType.BABY_B|| category.type == CategoryType.BABY_C || category.type == CategoryType.BABY)
		{

		}
		else if (category.type == CategoryType.TRAINING)
		{
			// Training uses every store building not blocked by the session store limit. The loop
			// below keeps only the training buildings.
			storeList = Def<StoreBuildingDef>.GetAll().Where (store => !limit.isBlocked (store));
		}
		else
		{
			var storeBuildings = Def<StoreBuildingDef>.GetAll().Where(b => !limit.isBlocked(b)).ToArray ();
			if (category.type == CategoryType.THEME)
			{
				//テーマ建物を販売中のものから抽出する
				var sales = Singleton<PurchaseListManager>.I.purchaseList;

				cache = new List<IStoreDef>();
				if (sales != null)
				{
					// A theme building is kept only if its productId appears in the purchase list.
					// A null purchase list leaves the theme cache empty.
					var themeBuildings = storeBuildings.Where(store => sales.Any(modelItem => modelItem.productId == store.productId)).ToList();
					foreach (var themeBuilding in themeBuildings)
					{
						cache.Add(themeBuilding);
					}
				}

				building = cache;
			}

			// the land on sale stands in its category (ConstantsDef.landCategory) beside the buildings
			storeList = storeBuildings.Concat<IStoreDef>(StoreLandDef.GetAll(user));
		}

		if (category.type != CategoryType.MYTEAM && category.type != CategoryType.SWEET && category.type != CategoryType.BABY_A
			&& category.type != CategoryType.BABY_B&& category.type != CategoryType.BABY_C && category.type != CategoryType.BABY)
		{
			// Counts the stores in the selected group. For example, three matching stores give
			// m_itemNum 3, and m_itemOpenExp comes from the first of them.
			this.m_itemNum = storeList.Count (store => store.category.group.id == category.id);
			this.m_itemOpenExp = storeList.FirstOrDefault (store => store.category.group.id == category.id).requiredLevel.people;
			this.m_model.SetDirty();
		}

		if (category.type == CategoryType.MYTEAM || category.type == CategoryType.SWEET
			|| category.type == CategoryType.BABY_A || category.type == CategoryType.BABY_B || category.type == CategoryType.BABY_C || category.type == CategoryType.BABY)
		{

		}
		else if (category.type == CategoryType.THEME)
		{
			// Theme items come from storeBuildings, so the cast to StoreBuildingDef holds.
			foreach (var item in building)
			{
				AddBuildingTab(item as StoreBuildingDef);
			}
		}
		else if (category.type == CategoryType.TRAINING)
		{
			foreach(var storeDef in storeList)
			{
				var trnStore = storeDef as StoreBuildingDef;
				// Only the training buildings get a tab.
				if(!trnStore.building.isTrainingBuilding) continue;
				AddTrainingTab(trnStore);
			}
		}
		else
		{
			// Stores are filtered to the selected group and reordered by
			// StoreCategoryGroupDef.TerminateOrder, so tabs appear in that order.
			var storeDefs = storeList.Where(store => store.category.group.id == category.id);
			storeDefs = StoreCategoryGroupDef.TerminateOrder(storeDefs);
			//開いているところのテーブルのみ追加
			foreach (var store in storeDefs)
			{
				AddBuildingTab(store);
			}
		}

		// There is no yield before this point, so one MoveNext builds the whole category.
		if (callback != null) { callback(); }
		yield break;
	}

	public StoreItemViewModel selectedItem
	{
		get;
		private set;
	}

	void AddBuildingTab(IStoreItem item, string unlockCondition = null)
	{
		// Training buildings are sent to AddTrainingTab, so they get the training prefab, width
		// and offset even inside a normal category.
		var building = item as IBuildingStoreItem;
		if (building != null && building.building.isTrainingBuilding)
		{
			AddTrainingTab (item, unlockCondition);
			return;
		}
		var tab = null as GameObject;
		var user = GridFacade.Instance.currentUser;
		var ctx = DynamicScrollContent.Acquire(LayerMask.NameToLayer("GameUI"), "BuildingTab", new Rect(-100, -100, 200, 200), item, tabGo =>
			{
				var anim = new GameObject("animation");
				anim.transform.parent = tabGo.transform;
				anim.transform.localPosition = Vector3.zero;
			},
			tabGo =>
			{
				// Prefabs are loaded from Resources on first use and kept in fields for later
				// tabs.
				if(!m_buildingTab)
				{
					m_buildingTab = Resources.Load ("Panels/BuildingTab") as GameObject;
				}
				if(!m_goldCostBuildingTab)
				{
					m_goldCostBuildingTab = Resources.Load ("Panels/GoldCostBuildingTab") as GameObject;
				}
				// The gold-cost variant is used while the model shows the bottom terms row.
				tab = (GameObject)Singleton<PrefabCache>.Instance.Acquire(m_model.isShowTermsBottom ? m_goldCostBuildingTab : m_buildingTab, new Vector3(), new Quaternion());
				tab.SetActiveWeak(true);
				tab.transform.parent = tabGo.transform.GetChild(0);
				tab.transform.localPosition = Vector3.zero;
				tab.transform.localScale = Vector3.one;
				var x = tab.GetComponent<BuildingTab>();
				var vm = StoreItemViewModel.Create(user, item, GridFacade.Instance.features);
				vm.OnSelect += () => Select(vm);
				if (unlockCondition != null) vm.Lock(unlockCondition);
				x.GetComponent<BindingContext>().SetViewModel(vm);
				x.SetNamePosition(vm.isOther);
				// Only the tab whose item equals m_highlightBuilding is highlighted, which
				// ShowBuilding(IStoreDef) relies on.
				x.SetHighlightActive(item == m_highlightBuilding);
				x.HighlightAnimator.GetComponent<ColorUpdate>().SetColor(Color.white);
			},
			tabGo =>
			{
				Singleton<PrefabCache>.Instance.Release(tab);
				tab.SetActiveWeak(false);
				tab.transform.parent = Singleton<PrefabCache>.Instance.invalidObjectRoot;
			});
		// The WithoutResetPosition call keeps the current scroll position, including one restored
		// by SetDefaultPos, while tabs are appended.
		BuildingList.AddClonedObjectWithoutResetPosition(ctx.gameObject, BuildingTabWidth, BuildingTabOffset);
		var child = ctx.transform.GetChild(0);
		child.transform.localPosition = Vector3.zero;
		// Resets the tab's first child to the origin before the entry animation plays on it.
		Animation.Play(child.gameObject);
	}
	void AddTrainingTab(IStoreItem item, string unlockCondition = null)
	{
		var tab = null as GameObject;
		var user = GridFacade.Instance.currentUser;
		var ctx = DynamicScrollContent.Acquire(LayerMask.NameToLayer("GameUI"), "TrainingTab", new Rect(-100, -100, 200, 200), item, tabGo =>
			{
				var anim = new GameObject("animation");
				anim.transform.parent = tabGo.transform;
				anim.transform.localPosition = Vector3.zero;
			},
			tabGo =>
			{
				if(!m_trainingTab)
				{
					m_trainingTab = Resources.Load ("Panels/TrainingTab") as GameObject;
				}
				tab = (GameObject)Singleton<PrefabCache>.Instance.Acquire(m_trainingTab, new Vector3(), new Quaternion());
				tab.SetActiveWeak(true);
				tab.transform.parent = tabGo.transform.GetChild(0);
				tab.transform.localPosition = Vector3.zero;
				tab.transform.localScale = Vector3.one;
				var x = tab.GetComponent<BuildingTab>();
				var vm = StoreItemViewModel.Create(user, item, GridFacade.Instance.features);
				vm.OnSelect += () => Select(vm);
				if (unlockCondition != null) vm.Lock(unlockCondition);
				x.GetComponent<BindingContext>().SetViewModel(vm);
				// Unlike AddBuildingTab, no name-position adjustment is made for training tabs.
				x.SetHighlightActive(item == m_highlightBuilding);
				x.HighlightAnimator.GetComponent<ColorUpdate>().SetColor(Color.white);
			},
			tabGo =>
			{
				Singleton<PrefabCache>.Instance.Release(tab);
				tab.SetActiveWeak(false);
				tab.transform.parent = Singleton<PrefabCache>.Instance.invalidObjectRoot;
			});
		BuildingList.AddClonedObjectWithoutResetPosition(ctx.gameObject, TrainingTabWidth, TrainingTabOffset);
		var child = ctx.transform.GetChild(0);
		child.transform.localPosition = Vector3.zero;
		Animation.Play(child.gameObject);
	}

	void Select(StoreItemViewModel vm)
	{
		// While tutorial-locked, selection is allowed only for m_unlockedItem or a StoreLandDef.
		// Any other tab is ignored, and OnSelect does not fire.
		if (vm.item != m_unlockedItem && m_locked && !(vm.item is StoreLandDef)) return;
		selectedItem = vm;
		OnSelect.SafeInvoke();
		// Removing the item from newStoreItems clears its new-item mark after it is chosen.
		SingletonBehaviour<Main>.Instance.playerPrefsModel.newStoreItems.Remove(vm.item);
	}

	public GachaViewModel selectedGacha
	{
		get
		{
			return m_model.gacha;
		}
	}

	public void AddPurchaseTab (PurchaseModel purchase)
	{
		if(!m_chargeTab)m_chargeTab = Resources.Load ("Panels/ChargeTab") as GameObject;
		var tab = ExchangeList.AddObject(m_chargeTab, BuildingTabWidth, BuildingTabOffset);
		var tabScript = tab.GetComponent<ExchangeTab>();
		tabScript.Initialize(purchase);
		// 課金ボタン押下時の処理を設定
		tabScript.m_model.OnPurchase += () =>
		{
			// m_processing blocks repeat taps. It is cleared by OnBuyItem, by OnFailedToBuyItem,
			// or here when the check fails.
			if (m_processing) return;
			m_processing = true;
			LockExtensions.Lock(this);
			// On success, m_processing stays true until a native purchase callback arrives. On
			// failure the panel closes.
			StartCoroutine(CheckCanPurchase(tabScript.m_model.productId, (isEnabled) =>{
				if (isEnabled) { purchase.Purchase("PanelBuild"); }
				else { Close(); m_processing = false; }
				LockExtensions.Unlock(this);
			}));
		};
	}

	private bool m_showingBirthPanel;
	/// <summary>
	/// Checks in order: birthday entry, age permission, parental password when security is on, then
	/// the server. Each wait polls once per frame, and onComplete is called at most once.
	/// </summary>
	public IEnumerator CheckCanPurchase(string productId, System.Action<bool> onComplete)
	{
		bool result = false;
		bool checkFinish = false;
		bool isAdultRegulation = false;

		// 購入可能かどうかチェック
			string error = "Unknown Error";
			// The cast requires the current login model to be a PlayingLoginModel, or an
			// InvalidCastException is thrown.
			var setting = ((PlayingLoginModel)SingletonBehaviour<Main>.Instance.currentLoginModel).setting;
			if(!Session.current.user.birth.isSetBirthday)
			{
				m_showingBirthPanel = true;
				// Subscribed before the panel opens so the finish event can't be missed, and
				// removed once the wait ends.
				GameUI.Instance.OnBirthFinished += OnBirthFinished;
				GameUI.Instance.ShowBirthDescriptionPanel (m_panels);
				while (m_showingBirthPanel)
				{
					yield return null;
				}
				GameUI.Instance.OnBirthFinished -= OnBirthFinished;

				// The user may close the panel without a birthday. onComplete is not called on
				// this path, so the lock is released here.
				if(!Session.current.user.birth.isSetBirthday)
				{
					LockExtensions.Unlock(this);
					yield break;
				}
			}
			if (!Session.current.user.birth.canPurchase)
			{
				GameUI.Instance.ShowAlertDialog(GameString.GetString(Message.Common_msg.ERR_GOLD_CHARGE_IS_NOT_ENABLED), () => onComplete(false));
				yield break;
			}
			if (setting.enableSecurity)
			{
				bool isChecking = true;
				bool loginResult = false;
				GameUI.Instance.ShowCheckParentPassword ((success) =>
					{
						isChecking = false;
						loginResult = success;
					});

				while (isChecking)
				{
					yield return null;
				}
				//パスワードのチェック
				if (!loginResult)
				{
					onComplete(false);
					yield break;
				}
			}

			// An unknown failure reason keeps "Unknown Error". A transport error uses the server
			// message instead.
			Singleton<HttpManager>.Current.CanPurchase(productId, Native.GetMarketType(), (e, m) => {
				if (!e.hasError)
				{
					result = m.result == 1;
					if(!result)
					{
						switch(m.reason)
						{
							case "ERR_GOLD_CHARGE_IS_NOT_ENABLED":
								error = GameString.GetString(Message.Common_msg.ERR_GOLD_CHARGE_IS_NOT_ENABLED);
								break;
							case "ERR_GOLD_OVER_LIMIT_OF_CHARGE":
								error = GameString.GetString(Message.Common_msg.ERR_GOLD_OVER_LIMIT_OF_CHARGE);
								break;
							case "ERR_GOLD_OVER_LIMITTER_OVERUSE":
								error = GameString.GetString(Message.Common_msg.OVERUSE_STOPPER_ACTION);
								// Only the overuse reason sets isAdultRegulation, which leads to a
								// confirm panel below instead of an alert.
								isAdultRegulation = true;
								break;
							case "ERR_GOLD_SAFETY_LOCK_PASSWORD_IS_NOT_VALID":
								error = GameString.GetString(Message.Common_msg.ERR_GOLD_SAFETY_LOCK_PASSWORD_IS_NOT_VALID);
								break;
						}
					}
				}
				else
				{
					error = e.message;
				}
				checkFinish = true;
			});
			while (!checkFinish)
			{
				yield return 0;
				continue;
			}
			// 処理結果に応じて処理を分岐
			if (!result)
			{
				if(isAdultRegulation)
				{
					// アダル規制の場合は利用状況確認へ
					GameUI.Instance.ShowConfirmPanel(error, () => onComplete(true), () => onComplete(false) );
				}
				else
				{
					// エラー
					GameUI.Instance.ShowAlertDialog(error, () => onComplete(false));
				}
			}
			// 成功時はこれまでどおり処理
			else
			{
				onComplete(result);
			}
		yield break;
	}

	private void OnBirthFinished()
	{
		m_showingBirthPanel = false;
	}

	private bool m_processing = false;

	public void OnFailedToBuyItem(string productId)
	{
		m_processing = false;
	}

	public void OnBuyItem(string productId)
	{
		m_processing = false;
		// The tracking calls run before the gold refresh. Revenue is tracked only when the product
		// is in the purchase list.
		Native.TrackAdjustInAppPurchase (productId);

		// PurchseModelからproductIdと一致するものを検索し、課金情報として送信する
		var purchaseModel =
			Singleton<PurchaseListManager>.I.purchaseList.FirstOrDefault (p => p.productId == productId);
		if(purchaseModel != null) {
			Native.TrackAdjustRevenueEvent (purchaseModel.price, purchaseModel.currencyCode);
		}

		// ゴールドを再取得する
		var currentGold = new CurrentGold();
		// On a request error nothing happens and the panel stays open. On success the gold is set,
		// the message uses the purchase model's gold amount, and the panel closes.
		currentGold.Request((x, y) =>
		{
			if (!x.hasError)
			{
				this.GetCurrentUser().SetGold((int)y);
				var item = Singleton<PurchaseListManager>.I.purchaseList.FirstOrDefault(p => p.productId == productId);
				if (item != null)
				{
					GameUI.Instance.ShowAlertDialog(string.Format(GameString.GetString(Message.Common_msg.GOLD_PURCHASE), item.gold), () =>{});
					this.GetComponent<President.Binders.BindingContext>().viewModel.SetDirty();
				}
				this.Close();
			}
		});
	}

	public void ShowExchangeCash()
	{
		// The flag is set before the early return, so it is set even when nothing else changes.
		isDontRebootable = true;
		if (ExchangeContext.activeSelf || !GridFacade.Instance.features[FeatureType.USE_GOLD].isAvailable)
		{
			return;
		}
		// Slides the menu to x -521 over one second. CloseExchange slides it back to -290.
		iTween.MoveTo(BuildingMenu, iTween.Hash("x", -521 , "time", 1 , "islocal", true));
		BuildingContext.SetActive(false);
		ExchangeContext.SetActive(true);
		// 課金アイテム取得に時間がかかるため
		// 一時的に課金一覧エリアをクリア
		ExchangeList.Clear();
		if(m_model != null) {
			m_model.gacha = null;
			m_model.isShowTerms = true;
			m_model.isShowVipBonuses = true;
			m_model.isBack = true;
			m_model.SetDirty();
		}
		// Queued for Update like the category builders. The list was cleared above so old tabs are
		// not shown while purchase tabs load.
		m_buildShowEnum = BuildShowExchange(null);
	}

	protected void CloseExchange()
	{
		iTween.MoveTo(BuildingMenu, iTween.Hash("x", -290 , "time", 1 , "islocal", true));
		BuildingContext.SetActive(true);
		ExchangeContext.SetActive(false);
		if(m_model != null) {
			m_model.isShowTerms = false;
			m_model.isShowVipBonuses = false;
			m_model.SetDirty();
		}
		// Rebuilds the category at the saved menu index after the exchange view is closed.
		BuildShow(null);
	}

	protected void OnVipBonuses()
	{
		PanelManager.Instance.Show<BasicPanel>("VipLevelPanel", new VipLevelViewModel());
	}
	void BuildShow(System.Action callback)
	{
		// Falls back to the first category when the saved index is past the end.
		if(m_model.menuCategoryGroups.Count <= s_menuIndex) s_menuIndex = 0; // 配信期間カテゴリが消えてインデックス外参照が起こるときの回避

		var category = m_model.menuCategoryGroups[s_menuIndex];
		if (category.type == CategoryType.GACHA)
		{
			m_buildShowEnum = BuildShowGacha (callback, GachaViewModel.GachaType.NORMAL);
		}
		else if (category.type == CategoryType.GACHAEVENT)
		{
			m_buildShowEnum = BuildShowGacha(callback, GachaViewModel.GachaType.EVENT);
		}
		else if (category.type == CategoryType.EVENT)
		{
			m_buildShowEnum = BuildShowEvent(callback);
		}
		else
		{
			m_buildShowEnum = BuildShowCategory (callback);
		}
		// Fired right after the builder is assigned, before any of its steps have run.
		OnChangeCategory.SafeInvoke(category);
	}

	protected void OnMenu(Button b)
	{
		// Menu taps are ignored while a tutorial lock is active.
		if(m_locked) return;
		Debug.Log("OnMenu " + b.name);
		var item = b.GetComponent<SpinnerItem>();

		var spinner = BuildingMenu.GetComponent<Spinner>();

		spinner.ScrollTo(item.index, false);
	}

	protected void Menu(int index)
	{
		Menu(index, null);
	}

	void Menu(int index, System.Action callback)
	{
		Debug.Log("Menu " + index);

		// The index is static, so it is also what the next panel instance restores.
		s_menuIndex = index;
		m_model.gacha = null;
		m_model.SetDirty();
		// The old tabs are cleared before the new builder replaces the previous one.
		BuildingList.Clear();
		BuildShow(callback);
	}

	public void DontWaitShowCategory(StoreCategoryGroupDef category)
	{
		// The category must be in menuCategoryGroups. The builder is left for Update to run.
		var index = this.m_model.menuCategoryGroups.FindIndex(x => x.id == category.id);
		this.BuildingMenu.GetComponent<Spinner>().ScrollTo(index, true);
		Menu(index, () => {});
	}

	public void ShowBuilding(StoreCategoryGroupDef category)
	{
		var index = this.m_model.menuCategoryGroups.FindIndex(x => x.id == category.id);
		this.BuildingMenu.GetComponent<Spinner>().ScrollTo(index, true);
		Menu(index, () => {});
		// Runs every step of the builder now. A ForceYield is just another value here, so any
		// waits are polled in this loop.
		while (this.m_buildShowEnum.MoveNext()){}
		this.m_buildShowEnum = null;
	}

	public void ShowBuilding(BuildingDef building)
	{
		// Uses the building's first store.
		ShowBuilding(building.GetStores().First());
	}

	public void ShowBuilding(IStoreDef item)
	{
		// Set before Menu so the new tabs can compare against it for highlighting. The scroll to
		// the tab waits until the builder's callback has run.
		m_highlightBuilding = item;
		var index = m_model.menuCategoryGroups.FindIndex(x => x.id == m_highlightBuilding.category.group.id);
		BuildingMenu.GetComponent<Spinner>().ScrollTo(index, true);
		var completed = false;
		Menu(index, () => completed = true);
		while (m_buildShowEnum.MoveNext()) {}
		m_buildShowEnum = null;

		if (m_highlightBuilding != null)
		{
			UnityUtils.InvokeAfterCoroutine(this, UnityUtils.WaitUntil(this, () => completed), () =>
			{
				var tabIndex = BuildingList.FindIndex(x =>
				{
					// The tab is found by matching the context object stored with each dynamic
					// scroll tab against the highlighted store.
					return DynamicScrollExtensions.GetDynamicScrollContext(x.obj) == m_highlightBuilding;
				});
				BuildingList.ScrollTo(tabIndex, true);
			});
		}
	}

	public void ShowGacha(int index = 1)
	{
		// Always opens the model's gacha category index.
		var idx = m_model.gachaCategoryIndex;
		BuildingMenu.GetComponent<Spinner>().ScrollTo(idx, true);
		Menu(idx, null);
	}

	public void ShowIndex(int menuIndex)
	{
		BuildingMenu.GetComponent<Spinner>().ScrollTo(menuIndex, true);
		Menu(menuIndex, null);
	}

	public void ShowGold()
	{
		// Makes the next OnPanelShowing take the exchange branch. Unlike ShowExchangeCash, the
		// building menu is hidden instead of slid aside.
		m_initExchange = true;
		isDontRebootable = true;
		BuildingMenu.SetActive(false);
		BuildingContext.SetActive(false);
		ExchangeContext.SetActive(true);
		// 課金アイテム取得に時間がかかるため
		// 一時的に課金一覧エリアをクリア
		ExchangeList.Clear();
		if(m_model != null) {
			m_model.gacha = null;
			m_model.isShowTerms = true;
			m_model.isShowVipBonuses = true;
			m_model.isBack = true;
			m_model.SetDirty();
		}
		m_buildShowEnum = BuildShowExchange(null);
	}

	public void tutorialLocker(IStoreItem item)
	{
		tutorialAllLocker();
		// TutorialItemパネルのボタンだけ解除する
		var marker = TransformMarker.Retrieve("TutorialItem");
		marker.GetComponent<BoxCollider>().enabled = false;
		// Select will accept only this item, or land, while m_locked is set.
		m_unlockedItem = item;
	}

	public void tutorialInfoLocker(StoreBuildingDef item)
	{
		// m_unlockedItem is left unchanged, so Select accepts only land or a previously set item.
		tutorialAllLocker();
		// TutorialItemパネルのボタンだけ解除する
		var marker = TransformMarker.Retrieve("TutorialItem");
		marker.GetComponent<BoxCollider>().enabled = false;
	}

	private void tutorialAllLocker()
	{
		// スクロールも止める
		foreach (var collider in m_selfColliders)
		{
			collider.enabled = false;
		}
		// Once set, m_locked blocks OnMenu and restricts Select.
		m_locked = true;
	}

	public void tutorialLocker()
	{
		tutorialAllLocker();
		// TutorialItemパネルのボタンだけ解除する
		var marker = TransformMarker.Retrieve("TutorialItem");
		marker.GetComponent<BoxCollider>().enabled = false;
	}

	public void ClosePanel()
	{
		Close();
	}

	public bool isCategoryClosed
	{
		get
		{
			return m_itemNum == 0;
		}
	}

	public int categoryOpenExp
	{
		get
		{
			return m_itemOpenExp;
		}
	}
	private bool m_locked = false;
	/// <summary>
	/// The one item Select still accepts while m_locked is set.
	/// </summary>
	private IStoreItem m_unlockedItem;
}
