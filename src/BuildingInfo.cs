/*
 * Shows the balloon info panel for a selected building. Awake gathers the child
 * BuildingInfoContent blocks under a generated "base" transform and hides them. SetBuildingInfo
 * binds the view model and builds an ordered list of content tags from the building's state and
 * the session. Set then stacks the matching blocks vertically, sizes the panel and returns the
 * total size, which is used to fit the collider. LateUpdate keeps the panel above the building's
 * balloon root by projecting that point from the grid camera into the UI camera.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

using President;
using President.Grid;
using President.ViewModels;
using President.Binders;
using President.Models;
using President.Models.Skills;
using President.Models.Defs;
using President.Views;

public class BuildingInfo : MonoBehaviour
{
	/// <summary>
	/// Spacing added above and below the stacked contents, and between the panel and its anchor.
	/// </summary>
	private const int PanelMargin = 10;

	[SerializeField]
	protected CameraScreenEvent m_plantCameraScreenEvent;
    [SerializeField]
	protected tk2dSlicedSprite m_panel;
	
	/// <summary>
	/// Assigned by SetBuildingInfo; LateUpdate does nothing until it is set.
	/// </summary>
	private Transform m_followObject;
	private Transform m_panelBase;
	private List<BuildingInfoContent> m_contents = new List<BuildingInfoContent>();

	/// <summary>
	/// The collider size and center, captured on the first SetBuildingInfo call; a zero size means
	/// they have not been captured yet.
	/// </summary>
	private Vector3 m_defaultSize = Vector3.zero;
	private Vector3 m_defaultCenter = Vector3.zero;

	protected void Awake()
	{
		// 邪魔なので場所を移動する
		m_panel.transform.localPosition = Vector3.zero;

		// Contents are reparented under this child so that Set can shift all of them at once
		// without moving the panel sprite.
		GameObject panelDummy = new GameObject("base");
		panelDummy.transform.parent = m_panel.transform;
		panelDummy.transform.localPosition = Vector3.zero;
		
		m_panelBase = panelDummy.transform;

		// 子クラスからコンテンツのリストを作る
		m_contents = GetComponentsInChildren<BuildingInfoContent>().ToList();
		foreach (var content in m_contents)
		{
			content.gameObject.SetActive(false);
			content.transform.parent = m_panelBase;
		}
	}

	public void SetBuildingInfo(Building building, BuildingInfoViewModel viewModel)
	{
		UserModel user = GridFacade.Instance.currentUser;
		// When true (while laying out or viewing a friend's city), this hides the action-style
		// tags such as Release, Plant, Specialist, Shipping and Market.
		var isSelf = Session.current.isLayouting || Session.current.isFriendView;
		var isLayouting = Session.current.isLayouting;
		// True when the building's owner id matches the current session user's id.
		var isFriendUser = viewModel.model.user.id == Session.current.user.id;
		m_followObject = building.balloonRoot;
		var maxLevel = viewModel.model.GetMaxLevel();

		GetComponent<BindingContext>().SetViewModel(viewModel);
		
		// Tag order is display order: Set stacks the contents from top to bottom in this list's
		// order and skips tags that have no matching content.
		List<string> showTags = new List<string>();
		showTags.Add("Name");
		if (maxLevel > 1)
		{
			showTags.Add("Level");
		}

		if (ConstantsDef.Instance.commingSoonBuildingIds.Contains(viewModel.model.def.id))
		{
			showTags.Add("ComingSoon");
		}

        // The branches below are exclusive, so only the first state that matches adds its tags.
        // For example, an unfinished building gets only Construction after Name and Level,
        // whatever its mining state or skills.
        if (!viewModel.model.completed)
        {
            showTags.Add("Construction");
        }
        else if (viewModel.model.isMining && !isLayouting)
        {
            showTags.Add("Mining");
        }
        else if (viewModel.model.isFishing && !isSelf && isFriendUser)
        {
			// The fishing content is added only when VersionContext accepts 112. The progress
			// variant is chosen when the session holds a fishing entry for this building.
			if (VersionContext.IsCompatibleWith(112))
			{
				showTags.Add(Session.current.fishings.Get(viewModel.model) != null ?
			                              "FishingProgress" : "Fishing");
			}
        }
		else if (viewModel.model.toBePromotedOrRemoved)
		{
			showTags.Add("Promotion");

			if (viewModel.model.GetPeopleCapacity() > 0)
			{
				showTags.Add("PeopleCapacity");
			}

			if (viewModel.model.def.activeSkill != null && !isSelf)
			{
				showTags.Add("Specialist");
			}
		}
		else if (viewModel.model.isPlantSite)
		{
			showTags.Add("PlantSite");
		}
		else if (viewModel.model.isGenerateSite)
		{
			showTags.Add("GenerateSite");
		}
		else if (Core.BuildingGeometryExtensions.GetArea(viewModel.model).All(x => !user.buildings.buildableArea.Contains(x)))
		{
			// 範囲外
			// 何もいれない
		}
		else if (viewModel.model.def.isReleasable)
		{
            if (!isSelf)
            {
			    showTags.Add("Release");
            }
		}
		else if (viewModel.model.isPlant)
		{
			if(viewModel.skillHold.Any(x => x))
			{
				showTags.Add("Skill");
			}
			
			// In multi sessions, a plant that can produce attackers shows Specialist (when it has
			// an active skill) instead of the Plant content.
			var isterritory = Session.current.isMulti && viewModel.model.CanProductAttacker();
            if (!viewModel.model.isCollectableProductItem && !isSelf && !isterritory)
            {
                showTags.Add("Plant");
            }
            
			if (viewModel.model.def.activeSkill != null && !isSelf)
			{
				if (isterritory)
				{
					showTags.Add("Specialist");
				}
			}
		}
		else
		{
			if(viewModel.skillHold.Any(x => x))
			{
				showTags.Add("Skill");
			}
			
			if (viewModel.model.GetPeopleCapacity() > 0)
			{
				showTags.Add("PeopleCapacity");
			}
			else if (viewModel.model.GetPeople() != 0)
			{
				showTags.Add("People");
			}
			
			if (viewModel.model.GetIncreaseCoin() > 0)
			{
				showTags.Add("Coin");
			}

			if (viewModel.model.isGenerateItem)
			{
	            showTags.Add("GenerateItem");
			}
			
			if (viewModel.model.GetElectricity() > 0)
			{
				showTags.Add("Electricity");
			}
			
			if (viewModel.model.GetWater() > 0)
			{
				showTags.Add("Water");
			}

			if (viewModel.model.HasShippingSkill() && !isSelf)
			{
				showTags.Add("Shipping");
			}

			if (viewModel.model.availablePassiveSkills.HasCasinoSkill() && !isSelf)
			{
				showTags.Add("Casino");
			}

			if (viewModel.model.HasMarketSkill() && !isSelf)
			{
				showTags.Add("Market");
			}

			if (viewModel.model.def.activeSkill != null && !isSelf)
			{
				showTags.Add("Specialist");
			}


		}

		// This runs after the branch chain, so a building in any state can gain UnlockLevel when
		// its promotion level is above the user's level.
		if (viewModel.model.promotionContext != null)
		{
			if (viewModel.model.promotionContext.promotion.level > user.level)
			{
				showTags.Add("UnlockLevel");
			}
		}

		var size = Set(showTags.ToArray());

        var collider = GetComponent<BoxCollider>();
        
        if (m_defaultSize == Vector3.zero)
        {
            m_defaultCenter = collider.center;
            m_defaultSize = collider.size;
        }

        // When Plant is shown, the collider keeps its captured default size instead of fitting the
        // contents.
        if (showTags.Contains("Plant"))
        {
            collider.size = m_defaultSize;
            collider.center = m_defaultCenter;
        }
        else
        {
		    collider.size = size;
		    // With this center the collider spans from PanelMargin to size.y + PanelMargin above
		    // the origin.
		    collider.center = new Vector3(0, size.y / 2 + PanelMargin, 0);
        }

        // Frames the camera on the same point that LateUpdate tracks, 50 units above the balloon
        // root.
        GetComponent<CameraScreenEvent>().FrameIn(
            m_followObject.position + new Vector3(0, 50, 0));

        // Places the panel at once rather than waiting for the next frame's LateUpdate.
        LateUpdate();
	}

	/// <summary>
	/// 指定した情報だけ表示
	/// </summary>
	/// <returns>The size.</returns>
	/// <param name="tags">Tags.</param>
	private Vector3 Set(string[] tags)
	{
		// Hides everything first so that contents from the previous building do not stay visible.
		foreach (var content in m_contents)
			content.gameObject.SetActive(false);

		// cursor.y accumulates the stacked height and cursor.x the width of the widest content.
		Vector3 cursor = Vector3.zero;
		cursor.y += PanelMargin;
		
		foreach (var showTag in tags)
		{
			var content = m_contents.FirstOrDefault(x => x.tag == showTag);

			if (content == null)
				continue;
			
			// Half the height is added before placing and half after, so each content's centre
			// sits at -cursor.y. Example: with a margin of 10, two contents 100 high land at -60
			// and -160, and the total becomes 220 after the closing margin.
			cursor.y += content.size.y / 2;

			content.gameObject.SetActive(true);
			content.transform.localPosition = new Vector3(0, -cursor.y, 0);

			cursor.y += content.size.y / 2;
			cursor.x = Mathf.Max(cursor.x, content.size.x);
		}
		cursor.y += PanelMargin;
		// In the 220 example the base sits at 110, so the two contents end up at 50 and -50,
		// centred on the panel's origin.
		m_panelBase.localPosition = new Vector3(0, cursor.y / 2);
		
		// パネルのサイズを設定する
		m_panel.transform.localPosition = new Vector3(0, cursor.y / 2 + PanelMargin + 2);
		// The panel is as wide as the widest content, with no horizontal margin added.
		m_panel.dimensions = new Vector2(cursor.x, cursor.y);
		
		return cursor;
	}

	void LateUpdate()
	{
		if(!m_followObject)
			return;
		var pickPoint = m_followObject.position + new Vector3(0,50,0);
		// Converts the world point to screen space through the grid camera, then back into the UI
		// camera's world space, so the panel follows the building as the grid camera moves.
		Vector3 pos = SingletonBehaviour<GridCamera>.Instance.WorldToScreen(pickPoint);
		
		
		Vector3 worldpos = SingletonBehaviour<UICamera>.Instance.mainCamera.camera.ScreenToWorldPoint(pos);
		// A fixed depth of 50 in the UI camera's world space.
		worldpos.z = 50;
		transform.position = worldpos;
	}
}
