/*
 * Fills one store list entry for a building or land item and works out whether the user can build
 * it. Setup resets the callbacks, colours and colliders, then SetupCost shows the single active
 * currency and clears canBuild when the user cannot pay. Setup next applies the level lock and,
 * for buildings, SetupBuilding adds stats, the buy limit, the footprint, type and product icons.
 * Any failed check along the way clears canBuild, and at the end SetupBuilding dims the main image
 * if it is cleared. The remaining public methods drive the highlights, the info toggle and
 * temporary energy-saving markers.
 */
using UnityEngine;
using President;
using President.Grid;
using President.Models;
using President.Binders;
using President.Models.Defs;
using President.ViewModels;

public class BuildingTab : Scroller.ScrollObject
{
	public GameObject TabRoot;
	public tk2dSprite[] Images;
	public UIAnimationParameter Animation;
	public TextMesh TextName;
	/// <summary>
	/// Indexed by slot: 4 holds the price, 1 water, 2 electricity, 5 build time, 6 the people
	/// requirement, 7 coin income and 8 the income interval.
	/// </summary>
	public tk2dTextMesh[] TextCost;
	/// <summary>
	/// Only the first three slots are shown or hidden, according to how many product icons were
	/// assigned.
	/// </summary>
	public tk2dSprite[] Products;
	public GameObject[] ShapeGrid;
	public GameObject[] TypeIcon;
	/// <summary>
	/// Four energy-saving markers, paired one to one with lessConsumeAmount1 to lessConsumeAmount4.
	/// </summary>
	public GameObject[] lessConsumeRoot;
	
	public System.Action<IStoreItem> BuildAction;
	public System.Action BuyCoinAction = () => {};
	public System.Action BuyCashAction = () => {};
	
	public GameObject TutorialIcon;
	public GameObject LevelLockIcon;

	public GameObject Highlight;

    [SerializeField]
    private GameObject infoHighlight;
	public Animator HighlightAnimator;

    [SerializeField]
    private Animator infoHighlightAnimator;
	public TextMesh TextBuyableCount;
	public TextMesh TextPeopleCondition;
	
	[SerializeField]
	private GameObject ProductsRoot;
	[SerializeField]
	private GameObject Power;
	[SerializeField]
	private GameObject Water;
	[SerializeField]
	private GameObject Time;

	[SerializeField]
	private GameObject Coin;
	[SerializeField]
	private GameObject Gold;
	[SerializeField]
	private GameObject BattlePoint;
	[SerializeField]
	private GameObject Info;
	[SerializeField]
	private GameObject InfoCoin;
	[SerializeField]
	private GameObject InfoProduct;
	[SerializeField]
	private GameObject InfoBtn;

	[SerializeField]
	private Animation scaleAnime;

	//Status
	private bool canBuild = true;
	
	public IStoreItem Data
	{
		// Read from the BindingContext on each access, so it follows whichever view model is bound
		// at the time.
		get { return (GetComponent<BindingContext>().viewModel as StoreItemViewModel).item; }
	}

	public bool InfoBtnState
	{
		get { return Info.activeSelf; }
	}
	
	private bool CheckLevel(UserModel user, IStoreItem store)
	{
		// True means locked: the user's effective level is below the item's required level.
		return user.effectiveLevel < store.requiredLevel;
	}

	//ストアにのせるデータをセットする
	private void Setup(IStoreItem store)
	{
		var user = President.Grid.GridFacade.Instance.currentUser;

		// Replaces callbacks left from a previous setup with no-op handlers, so stale actions are
		// not invoked.
		BuildAction = x => { };
		BuyCoinAction = () => { };
		BuyCashAction = () => { };
		
		//Eventが残っているので、色を戻しておく
		TextCost[4].color = Color.white;
		
		Images[0].color = new Color(1, 1, 1, 1);
		
		canBuild = true;
		TextBuyableCount.gameObject.SetActive(false);
		
		var collider = GetComponentsInChildren<BoxCollider>();
		foreach (var col in collider)
		{
			col.enabled = true;
		}
		
		SetupCost(store);

        TextMeshUtility.SetText(TextName, store.name);
		TextMeshUtility.SetText(TextPeopleCondition, string.Format("人口{0}人以上で解放されます。",
			President.Models.Defs.LevelDefExtensions.GetPeople(store.requiredLevel)));
		TextMeshUtility.SetText(TextCost[6], President.Models.Defs.LevelDefExtensions.GetPeople(store.requiredLevel) + "人");
		
		if (CheckLevel(user, store))
		{
			LevelLockIcon.SetActive(true);
			canBuild = false;
		}
		else
			LevelLockIcon.SetActive(false);
			
		foreach (var image in Images)
		{
			President.tk2dSpriteExtensions.SetSprite(image, store.icon);
		}
		
		// Any item that is not a StoreBuildingDef is handled as land; SetupLand does not read its
		// argument, so a null from the as cast has no effect.
		if (store is StoreBuildingDef)
			SetupBuilding(store as StoreBuildingDef);
		else
			SetupLand(store as StoreLandDef);
	}
	
	private void ToggleCost(GameObject target)
	{
		// Shows exactly one of the three currency objects; passing null hides all three.
		foreach (var tgt in new [] { Coin, Gold, BattlePoint })
		{
			tgt.SetActive(target == tgt);
		}
	}
	
	private void SetupCost(IStoreItem store)
	{
		var user = President.Grid.GridFacade.Instance.currentUser;
		var price = store.GetPrice(user);
		
		// Only the first positive currency is shown, checked in the order coin, gold, point. For
		// example, a price with coin 0 and gold 50 shows 50 with the gold icon. If all three are
		// zero, the text and icons keep their previous state.
		if (price.coin > 0)
		{
			TextMeshUtility.SetText(TextCost[4], price.coin.ToString());
			ToggleCost(Coin);
		}
		else if (price.gold > 0)
		{
			TextMeshUtility.SetText(TextCost[4], price.gold.ToString());
			ToggleCost(Gold);
		}
		else if (price.point > 0)
		{
			TextMeshUtility.SetText(TextCost[4], price.point.ToString());
			ToggleCost(BattlePoint);
		}
		
		// The result serves both as a condition and as a PayableResult value: any failure blocks
		// building, and the three listed shortages turn the price red.
		var ret = user.IsPayable(price);
		
		if (!ret)
		{
			canBuild = false;
			
			if (ret == PayableResult.InsufficientCoin)
			{
				TextCost[4].color = Color.red;
			}
			else if (ret == PayableResult.InsufficientGold)
			{
				TextCost[4].color = Color.red;
			}
			else if (ret == PayableResult.InsufficientBattlePoint)
			{
				TextCost[4].color = Color.red;
			}
		}
	}

	//土地を設定する
	private void SetupLand(StoreLandDef store)
	{
		// Land shows none of the building stats.
		ProductsRoot.SetActive(false);
		Power.SetActive(false);
		Water.SetActive(false);
		Time.SetActive(false);
	}

	private void SetupBuilding(StoreBuildingDef store)
	{
		UserModel user = President.Grid.GridFacade.Instance.currentUser;
		BuildingDef building = store.building;
		TemporaryBoundBuilding temp = building.GetTemporary();
		
		ProductsRoot.SetActive(true);
		Power.SetActive(true);
		Water.SetActive(true);
		Time.SetActive(true);
		
		// Shows net values, production minus need, with a sign from FormatParam. For example,
		// producing 5 water while needing 8 shows "-3".
		TextMeshUtility.SetText(TextCost[1], FormatParam(temp.GetWater() - temp.GetNeedWater()));
		TextMeshUtility.SetText(TextCost[2], FormatParam(temp.GetElectricity() - temp.GetNeedElectricity()));
		TextMeshUtility.SetText(TextCost[5], LanguageHelper.FormatTimeSpan(temp.GetNeedTime()));
		TextMeshUtility.SetText(TextCost[7], FormatParam(temp.GetIncreaseCoin()));
		TextMeshUtility.SetText(TextCost[8], LanguageHelper.FormatTimeSpan(temp.GetIncreaseTime()));

		// Info(詳細)の処理
		Info.SetActive(false);
		InfoCoin.SetActive(temp.IsCoinSupplier());
		InfoProduct.SetActive(temp.HasGenerateItem() || temp.HasProductItem());

		// The remaining buyable count appears only for limited buildings; a count of zero or less
		// blocks building and turns the price red.
		if (user.HasBuyableLimit(building, Session.current, user.effectiveLevel))
		{
			TextBuyableCount.gameObject.SetActive(true);
			var exLimit = user.GetBuyableNum(building, Session.current, user.effectiveLevel);
			TextMeshUtility.SetText(TextBuyableCount, string.Format(GameString.GetString(Message.Common_msg
				.BUILD_BUYABLE_LIMIT), exLimit));
			if (exLimit <= 0)
			{
				TextCost[4].color = Color.red;
				canBuild = false;
			}
		}

		// 建設地形のアイコン
		{
			var shape = temp.GetRawShape();
			// The footprint's cell count selects one icon. For example, a 2×3 shape gives 6 and
			// shows ShapeGrid[3]; counts with no matching slot, such as 3, show no icon.
			var shapeCount = (int) (shape.x * shape.y);
			
			ShapeGrid[0].SetActive(shapeCount == 1);
			ShapeGrid[1].SetActive(shapeCount == 2);
			ShapeGrid[2].SetActive(shapeCount == 4);
			ShapeGrid[3].SetActive(shapeCount == 6);
			ShapeGrid[4].SetActive(shapeCount == 9);
			ShapeGrid[5].SetActive(shapeCount == 12);
			ShapeGrid[6].SetActive(shapeCount == 16);
		}
		
		//建造物のタイプのアイコン
		{
			var type = building.type.id;
			TypeIcon[0].SetActive(type == 1);
			TypeIcon[1].SetActive(type == 2);
			TypeIcon[2].SetActive(type == 3);
			// Type ids 1 to 3 each have their own icon, while every id from 4 upward shares the
			// fourth; ids of 0 or less show no icon.
			TypeIcon[3].SetActive(type >= 4);
		}

		//建造物の出来るアイテム
		{
			int i = 0;
			// Generated items fill the product slots first, then produced items continue from the
			// same index.
			foreach (var item in building.defaultParam.GetGenerateItems())
			{
				President.tk2dSpriteExtensions.SetSprite(Products[i], item.item.icon);
				i++;
			}
			
			foreach (var item in temp.GetProductItems())
			{
				President.tk2dSpriteExtensions.SetSprite(Products[i], item.item.icon);
				i++;
			}
			
			Products[0].gameObject.SetActive(i > 0);
			Products[1].gameObject.SetActive(i > 1);
			Products[2].gameObject.SetActive(i > 2);

			if (!canBuild)
			{
				Images[0].color = new Color(255, 255, 255, 0.5F);
			}
		}
	}

	private string FormatParam(double param)
	{
		// Rounded with Round.ToInt, then formatted by the int overload.
		return FormatParam(President.Round.ToInt(param));
	}

	private string FormatParam(float param)
	{
		return FormatParam(President.Round.ToInt(param));
	}
	
	private string FormatParam(int param)
	{
		// Positive values get an explicit plus sign, zero prints as "0", and negative values keep
		// their minus sign.
		if (param == 0)
			return "0";
		else if (param > 0)
			return "+" + param;
		else
			return param.ToString();
	}

	public void OnSelectLessCheck()
	{
		var model = GetComponent<BindingContext>().viewModel;
		
		// Only building items carry energy-saving amounts; for any other item this method does
		// nothing.
		if (!(model is BuildingStoreItemViewModel))
			return;
		
		var bldgModel = model as BuildingStoreItemViewModel;
		
		// 省エネチェック

		if (bldgModel.lessConsumeAmount1 > 0)
		{
			lessConsumeRoot[0].SetActive(true);
			// Each marker that is shown hides itself two seconds later through a delayed call on
			// this component.
			UnityUtils.InvokeAfterSeconds(this, 2.0f, () =>
			{
				lessConsumeRoot[0].gameObject.SetActive(false);
			});
		}
		
		if (bldgModel.lessConsumeAmount2 > 0)
		{
			lessConsumeRoot[1].SetActive(true);
			UnityUtils.InvokeAfterSeconds(this, 2.0f, () =>
			{
				lessConsumeRoot[1].gameObject.SetActive(false);
			});
		}

		if (bldgModel.lessConsumeAmount3 > 0)
		{
			lessConsumeRoot[2].SetActive(true);
			UnityUtils.InvokeAfterSeconds(this, 2.0f, () =>
			{
				lessConsumeRoot[2].gameObject.SetActive(false);
			});
		}
		
		if (bldgModel.lessConsumeAmount4 > 0)
		{
			lessConsumeRoot[3].SetActive(true);
			UnityUtils.InvokeAfterSeconds(this, 2.0f, () =>
			{
				lessConsumeRoot[3].gameObject.SetActive(false);
			});
		}
	}
	
	private void OnInfo()
	{
		// InfoBtnState reports the visibility that this toggle sets.
		Info.SetActive(!Info.activeSelf);
	}
	
	public void OnInfoBtn()
	{
		Debug.Log("through");
		var collider = InfoBtn.GetComponentInChildren<BoxCollider>();
		collider.enabled = true;
	}

	#region ScrollObject override
	public override void ScrollStart()
	{
	}

	public void ScrollStartValueTo(float value)
	{
	}

	public override void ScrollFinish()
	{
	}

	public override void Scrolling()
	{
	}

    /// <summary>
    /// Swaps between the two highlights: true shows only the info highlight and false only the
    /// normal one, each together with its animator.
    /// </summary>
    public void TutorialInfoHighlight(bool active)
    {
        Highlight.SetActive(!active);
        HighlightAnimator.enabled = !active;

        infoHighlight.SetActive(active);
        infoHighlightAnimator.enabled = active;
    }
	#endregion

    public void SetHighlightActive(bool active)
    {
        Highlight.SetActive(active);
        HighlightAnimator.enabled = active;
		scaleAnime.enabled = active;
		// When the scale animation is disabled, the scale is reset to one so the entry is not left
		// at whatever scale the animation had reached.
		if (!scaleAnime.enabled)
		{
			scaleAnime.transform.localScale = Vector3.one;
		}
    }

	public void SetNamePosition(bool isOther)
	{
		var pos = TextName.transform.localPosition;
		// x is 7 when isOther is true and 15.4 otherwise, in the name text's local space.
		pos.x = isOther ? 7 : 15.4f;
		TextName.transform.UpdateLocalPosition(pos);
	}
}
