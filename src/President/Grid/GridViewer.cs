using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// The normal mode: the city is scrolled and zoomed, a tapped building plays its tap and shows
	/// its action buttons (hidden when the selection ends), and in layout mode a building held long
	/// enough is picked up to be moved.
	/// </summary>
	public class GridViewer : GridManipulator
	{
		public void Initialize()
		{
			gridInput.OnSelectBuilding += OnSelectBuilding;
			gridInput.OnHoldBuilding += OnHoldBuilding;
		}

		protected override void SetupInputMode()
		{
			gridInput.SetMode(true, true, true, true, false);
		}

		protected override void LeaveImpl()
		{
			gridInput.OnSelectBuilding -= OnSelectBuilding;
			gridInput.OnHoldBuilding -= OnHoldBuilding;
			GameUI.Instance.HideInformationButtons();
			base.LeaveImpl();
		}

		protected virtual void OnSelectBuilding(Building building)
		{
			if (building != null)
			{
				building.Tap();
				GameUI.Instance.ShowInformationButtons();
			}
			else
			{
				GameUI.Instance.HideInformationButtons();
			}
		}

		/// <summary>
		/// progress goes from 0 to 1 while the building is held.
		/// </summary>
		protected virtual void OnHoldBuilding(Building building, float progress)
		{
			if (building != null && progress >= 1f && Session.current.isLayouting && building.isMoveable)
			{
				facade.StartSimpleMove(building, true);
			}
		}
	}

	/// <summary>
	/// The buyout mode: a tapped building that can be bought out opens the buyout window.
	/// </summary>
	public class BuyoutViewer : GridViewer
	{
		protected override void OnSelectBuilding(Building building)
		{
			if (building != null && building.buildingModel != null)
			{
				GameUI.Instance.ShowNpcPurchase();
			}
		}

		protected override void OnHoldBuilding(Building building, float progress)
		{
		}
	}

	/// <summary>
	/// While the city's area is being extended: no input.
	/// </summary>
	public class ExtendEffect : GridManipulator
	{
	}

	/// <summary>
	/// While an event panel (roulette) plays: no input.
	/// </summary>
	public class EventPanelEffectViewer : GridManipulator
	{
	}

	/// <summary>
	/// Picks a building: the tapped one goes to OnSelect.
	/// </summary>
	public class BuildingSelector : GridManipulator
	{
		public event System.Action<Building> OnSelect = x => { };

		protected override void EnterImpl()
		{
			base.EnterImpl();
			gridInput.OnSelectBuilding += HandleSelect;
		}

		protected override void SetupInputMode()
		{
			gridInput.SetMode(false, true, true, true, false);
		}

		protected override void LeaveImpl()
		{
			gridInput.OnSelectBuilding -= HandleSelect;
			base.LeaveImpl();
		}

		void HandleSelect(Building building)
		{
			if (building != null)
			{
				OnSelect(building);
			}
		}
	}

	/// <summary>
	/// Chooses a rectangle of cells: the range is dragged about and shows okColor where
	/// isPlacable accepts its area, ngColor elsewhere.
	/// </summary>
	public class GridRangeSelector : GridManipulator
	{
		private System.Func<RectArea, bool> m_isPlacable;

		public Color okColor = Color.white;
		public Color ngColor = new Color(1f, 0.3f, 0.3f, 0.5f);

		public FieldRange range { get; private set; }

		public bool placable { get; private set; }

		public void Initalize(FieldRange range, System.Func<RectArea, bool> isPlacable)
		{
			this.range = range;
			m_isPlacable = isPlacable;
		}

		private bool m_dragging;
		private Vector2 m_grabOffset;

		protected override void SetupInputMode()
		{
			gridInput.SetMode(false, false, true, true, true);
			gridInput.OnSelectRange += OnSelectRange;
			gridInput.OnMove += OnMove;
			gridInput.OnRelease += OnRelease;
		}

		/// <summary>
		/// A touch on the range grabs it: it then follows the finger cell by cell, the grabbed cell under it.
		/// </summary>
		void OnSelectRange(FieldRange selected, Vector2 screenPos)
		{
			m_dragging = selected == range;
			if (m_dragging)
			{
				m_grabOffset = range.pos - ScreenToGrid(screenPos);
			}
		}

		void OnMove(Vector2 delta)
		{
			if (!m_dragging || gridInput.lastTouches == null || gridInput.lastTouches.Length == 0)
			{
				return;
			}
			var pos = ScreenToGrid(gridInput.lastTouches[0].position) + m_grabOffset;
			pos = new Vector2(Mathf.Round(pos.x), Mathf.Round(pos.y));
			if (pos != range.pos)
			{
				range.SetPosition(pos);
			}
		}

		void OnRelease()
		{
			m_dragging = false;
		}

		Vector2 ScreenToGrid(Vector2 screenPos)
		{
			return GridFacade.WorldToGrid(gridCamera.ScreenToWorld(screenPos));
		}

		public void UpdateState()
		{
			placable = m_isPlacable(range.area);
			range.color = placable ? okColor : ngColor;
		}

		void Update()
		{
			if (range != null)
			{
				UpdateState();
			}
		}

		protected override void LeaveImpl()
		{
			gridInput.OnSelectRange -= OnSelectRange;
			gridInput.OnMove -= OnMove;
			gridInput.OnRelease -= OnRelease;
			if (range != null)
			{
				Destroy(range.gameObject);
				range = null;
			}
			base.LeaveImpl();
		}
	}
}
