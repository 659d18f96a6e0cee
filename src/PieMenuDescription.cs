/*
 * Shows a popup listing the items and coins a product needs, placed next to a given point. Open
 * rebuilds a fresh view-model tree on every call, fills each item slot from the session user's
 * inventory, positions the popup, then fires the animator's "Open" trigger. Close fires "Close"
 * only while the popup has a visible scale. SetViewModel must run before SetItemCoinModels,
 * because the latter reads back the view models the former attached to each item binding context.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President;
using President.Binders;
using President.Models.Defs;
using President.ViewModels;
using President.Models;

public class PieMenuDescription : MonoBehaviour
{
	/// <summary>
	/// Fetched in SetViewModel rather than in Awake, so it is assigned only once Open has run.
	/// </summary>
	private Animator m_animator;

	/// <summary>
	/// Per-slot view model bound to one entry of itemBindingContexts; haveItem is true when the
	/// owned count covers the requirement.
	/// </summary>
	protected class ItemView : ViewModel
	{
		public SpriteRepresentation iconSprite { get; set; }

		public bool actived { get; set; }

		public bool haveItem { get; set; }

		public int count { get; set; }

		public bool showCount { get; set; }

		public bool showRequireRed { get; set; }

		public int require { get; set; }
	}

	/// <summary>
	/// Root view model bound to this object's own BindingContext; isPayableCoin compares the user's
	/// coins with the cost, e.g. 50 owned against 80 needed gives false.
	/// </summary>
	protected class DescriptionView : ViewModel
	{
		public ItemView[] items { get; set; }

		public bool needCoin { get; set; }

		public int coin { get; set; }

		public bool isPayableCoin { get; set; }
	}

	[SerializeField]
	protected BindingContext[] itemBindingContexts;
	[SerializeField]
	protected Transform anchorObject;

	protected void SetViewModel(int needCoins)
	{
		m_animator = GetComponent<Animator>();

		// needCoin is false for a zero or negative cost, so nothing is charged when the default of
		// 0 is passed.
		DescriptionView descriptionView = new DescriptionView()
		{
			items = new ItemView[itemBindingContexts.Length],
			needCoin = needCoins > 0,
			coin = needCoins,
			isPayableCoin = Session.current.user.coin >= needCoins
		};

		for (int i = 0; i < itemBindingContexts.Length; i++) {
			BindingContext item = itemBindingContexts[i];
			ItemView itemView = new ItemView();
			itemView.SetParent(descriptionView);
			descriptionView.items[i] = itemView;
			item.SetViewModel(itemView);
		}

		GetComponent<BindingContext>().SetViewModel(descriptionView);
	}

	protected void Start()
	{
		// Starts collapsed, so the popup is hidden until the Open animation scales it up.
		transform.localScale = Vector3.zero;
	}

	public void Open(Vector3 position, TextAnchor anchor, IList<NeedItemModel> needItems, int needCoins = 0)
	{
		SetViewModel(needCoins);
		SetItemCoinModels(needItems, needCoins);
		SetPosition (position, anchor);
		transform.localScale = Vector3.zero;
		m_animator.SetTrigger("Open");
	}

	public void Close()
	{
		// Only x and y are compared, so a popup still at zero scale (never opened, or already
		// closed) gets no Close trigger.
		if ((Vector2)transform.localScale != Vector2.zero) {
			m_animator.SetTrigger ("Close");
		}
	}

	private void SetItemCoinModels(IList<NeedItemModel> needItems, int needCoins)
	{
		for (int i = 0; i < itemBindingContexts.Length; i++) {
			ItemView viewModel = (ItemView)itemBindingContexts[i].viewModel;
			// Slots beyond needItems.Count are deactivated, as are all slots when needItems is
			// null; needItems entries beyond the slot count are ignored.
			if (needItems != null && i < needItems.Count) {
				viewModel.actived = true;
				viewModel.showCount = true;
				viewModel.showRequireRed = false;
				NeedItemModel need = needItems[i];
				ItemDef itemDef = Def<ItemDef>.Get(need.id);
				viewModel.iconSprite = itemDef.icon;
				viewModel.count = (int)Session.current.user.items.GetCount(itemDef);
				viewModel.require = need.count;
				// e.g. owning 3 of a required 5 gives count 3, require 5 and haveItem false.
				viewModel.haveItem = viewModel.count >= need.count;
			} else {
				viewModel.actived = false;
			}
			viewModel.SetDirty ();
		}
	}

	private void SetPosition(Vector3 position, TextAnchor anchor)
	{
		tk2dSlicedSprite slicedSprite = GetComponentInChildren<tk2dSlicedSprite>();
		// Size of the background sprite after scaling, used as the box the anchor offset is taken
		// from.
		Vector3 dim = Vector3.Scale((Vector3)slicedSprite.dimensions, slicedSprite.scale);
		Vector3 offset = Vector3.zero;
		float dimHalfX = dim.x * 0.5f;
		float dimHalfY = dim.y * 0.5f;
		switch (anchor)
		{
		case TextAnchor.LowerLeft:
			offset -= new Vector3(-dimHalfX, dimHalfY);
			break;
		case TextAnchor.LowerCenter:
			offset -= new Vector3(0, dimHalfY);
			break;
		case TextAnchor.LowerRight:
			offset -= new Vector3(dimHalfX, dimHalfY);
			break;
		case TextAnchor.MiddleLeft:
			offset -= new Vector3(-dimHalfX, 0);
			break;
		case TextAnchor.MiddleCenter:
			offset -= new Vector3(0, 0);
			break;
		case TextAnchor.MiddleRight:
			offset -= new Vector3(dimHalfX, 0);
			break;
		case TextAnchor.UpperLeft:
			offset -= new Vector3(-dimHalfX, -dimHalfY);
			break;
		case TextAnchor.UpperCenter:
			offset -= new Vector3(0, -dimHalfY);
			break;
		case TextAnchor.UpperRight:
			offset -= new Vector3(dimHalfX, -dimHalfY);
			break;
		}
		transform.position = position;
		// The root goes exactly to position, and only anchorObject shifts, by 80% of the half-size
		// offset; e.g. a 200 x 100 sprite with LowerLeft gives -(-100, 50) = (100, -50), scaled to
		// (80, -40).
		anchorObject.transform.localPosition = offset * 0.8f;
	}
}
