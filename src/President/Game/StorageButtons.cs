/*
 * Builds the scrolling storage list of buildings the current user holds in temporary storage,
 * filtered by a category, and turns a tap or upward drag on a tile into a building selection.
 * Reset rebuilds every tile from the user's counts. OnSelect records the picked building as
 * LeavingBuilding, hides the panel and rebuilds the list one short. One frame later it raises
 * OnSelectBuilding with a callback, which clears LeavingBuilding, rebuilds and shows the panel
 * again.
 */
using Core;
using President.Binders;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Models.Managers;
using President.ViewModels;
using President.Views;
using UnityEngine;

namespace President.Game
{
	[RequireComponent(typeof(UIObject))]
	public class StorageButtons : MonoBehaviour
	{
		[SerializeField] protected Scroller Storage;
		[SerializeField] protected StorageBuildingButton StorageBuildingPrefab;
		[SerializeField] protected ButtonToggle OpenButton;

		[SerializeField]
		private CategoryFilter m_filter = CategoryFilter.ALL;

		public BuildingParameterDef LeavingBuilding { get; set; }
		public BuildingParameterDef ModifyBuilding;

		/// <summary>
		/// When false, OnSelect ignores taps; Show sets it from its controll argument.
		/// </summary>
		private bool m_controll = true;

		public event System.Action<BuildingParameterDef, System.Action, bool> OnSelectBuilding;

		protected void OnEnable()
		{
			BindingContext context = GetComponent<BindingContext>();
			if (!context)
			{
				return;
			}
			// The view model gets the filter as an int, the same number a StoreCategoryGroupDef id
			// carries in SetCategory.
			BuildingStorageViewModel viewModel = new BuildingStorageViewModel(this) { category = (int)m_filter } ;
			context.SetViewModel(viewModel);
		}

		public void SetCategory(StoreCategoryGroupDef b)
		{
			// The cast relies on the enum numbering starting at 1, so a group id of 1 means ALL
			// and 2 means HOUSE.
			m_filter = (CategoryFilter)b.id;

			Reset();
		}


		public void Reset()
		{
			
			Storage.Clear();

			
			UserModel user = GridFacade.Instance.currentUser;
			TemporaryBuildings temporaryBuildings = user.temporaryBuildings;
			if (temporaryBuildings != null)
			{
				foreach (Def<BuildingParameterDef>.Ref r in temporaryBuildings.GetParams())
				{
					BuildingParameterDef def = r.Value;
					int count = temporaryBuildings.GetCount(r);
					// counntから自分が持って
					if (LeavingBuilding == def)
					{
						// The building being placed is taken out of its own count: with 3 stored
						// the tile shows 2, and with 1 stored it drops to 0 and is skipped.
						--count;
					}
					// 0なら表示しない
					if (count <= 0)
						continue;
					// 条件分けチェック
					if (!SelectCategory(def))
						continue;

					// Declared per building, so each tile's acquire and release callbacks share
					// the same prefab instance.
					GameObject tab = null;

					DynamicScrollContent content = DynamicScrollContent.Acquire(
						(LayerMask)LayerMask.NameToLayer("GameUI"),
						"Building",
						new Rect(0, 0, 95, 95),
						null,
						(tabGo)=>{
							GameObject obj = new GameObject("animation");
							obj.transform.parent = tabGo.transform;
							obj.transform.localPosition = Vector3.zero;
						},
						(tabGo) =>
						{
							// The tile button comes from PrefabCache and is parented under the
							// content's first child, the "animation" object the previous callback
							// creates.
							tab = (GameObject)PrefabCache.Instance.Acquire(StorageBuildingPrefab.gameObject, Vector3.zero, default(Quaternion), false);
							tab.SetActiveWeak(true);
							tab.transform.parent = tabGo.transform.GetChild(0);
							tab.transform.localPosition = Vector3.zero;
							tab.transform.localScale = Vector3.one;
							foreach (Collider col in tab.gameObject.GetComponentsInChildren<Collider>())
							{
								col.enabled = true;
							}
							StorageBuildingButton storageBuildingButton = tab.GetComponent<StorageBuildingButton>();
							storageBuildingButton.Building = def;
							storageBuildingButton.Count = count;
							storageBuildingButton.SelectBuilding = OnSelect;
						},
						(tabGo) => 
						{
							// Returns the instance to the cache and parks it under the cache's
							// inactive root, away from the scroller.
							PrefabCache.Instance.Release(tab);
							tab.SetActiveWeak(false);
							tab.transform.parent = PrefabCache.Instance.invalidObjectRoot;
						});

					// Each tile takes 95 units along the scroller, matching the 95 by 95 content
					// rect.
					ScrollerExtensions.AddClonedObjectWithoutResetPosition(Storage, content.gameObject, 95, Vector2.zero);
				}
			}

			// Called after all tiles are added, so the scroller lays out the finished list.
			Storage.Reset();
		}

		/// <summary>
		/// 属性絞り込み
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		private bool SelectCategory(BuildingParameterDef param)
		{
			// Each category except ALL and ROAD matches by building type id. ROAD uses the
			// isKindOfRoad flag, and a filter that matches none of the branches selects nothing.
			if (m_filter == CategoryFilter.ALL) return true;
			if (m_filter == CategoryFilter.HOUSE) return param.building.type.id == 4;
			if (m_filter == CategoryFilter.COMMERCE_PRODUCTION)
				return param.building.type.id == 1 || param.building.type.id == 15;
			if (m_filter == CategoryFilter.PARK_PUBLIC) return param.building.type.id == 2 || param.building.type.id == 17;
			if (m_filter == CategoryFilter.ELECTRICITY_WATER) return param.building.type.id == 3 || param.building.type.id == 19;
			if (m_filter == CategoryFilter.ROAD) return param.building.isKindOfRoad;

			return false;
		}
		private enum CategoryFilter
		{
			ALL = 1,
			HOUSE,
			COMMERCE_PRODUCTION,
			PARK_PUBLIC,
			ELECTRICITY_WATER,
			ROAD,
		}

		private void OnSelect(StorageBuildingButton b,bool isDrag)
		{
			if (!m_controll)
				return;
			LeavingBuilding = b.Building;
			// The event waits one frame, so the hide and rebuild below happen first.
			UnityUtils.InvokeAfterFrame(this,()=>
			{
				OnSelectBuilding.SafeInvoke(LeavingBuilding, () =>
				{
					// The callback undoes the selection, so the full count shows again and the
					// panel reopens.
					LeavingBuilding = null;
					Reset();
					Show();
				},isDrag);
			});
			Hide(false);
			Reset();
		}

		/// <summary>
		/// The immediate argument is not read here; opening only sets the toggle, and only when
		/// OpenButton is assigned.
		/// </summary>
		public void Show(bool immediate = false, bool controll = true)
		{
			m_controll = controll;

			if (OpenButton)
			OpenButton.Toggle = true;
		}

		public void Hide(bool immediate = false)
		{
			if (OpenButton)
			OpenButton.Toggle = false;
		}
	}
}
