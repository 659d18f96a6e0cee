/*
 * Base for the grid interaction states run by GridFacade. It gives subclasses shortcuts to the
 * grid camera, input, overlook controller, facade and current user. It also sets the grid input
 * mode once, in Awake, through the overridable SetupInputMode, where subclasses choose layers,
 * input flags, GUI filters and event handlers.
 */
using UnityEngine;
using President.Tweening;
using President.Models;

namespace President.Grid
{
	[DestroyableState]
	public abstract class GridManipulator : State<GridFacade>
	{
		protected GridManipulator(){}
		
		static Logger _logger = new Logger("ingame.grid.manipulator");
		protected Logger logger { get { return _logger; } }


		protected GridCamera gridCamera { get { return SingletonBehaviour<GridCamera>.Instance; } }
		protected GridInput gridInput { get { return SingletonBehaviour<GridInput>.Instance; } }
		protected GridFacade facade { get { return this.manager; } }
		protected UserModel currentUser { get { return facade.currentUser; } }
        protected OverlookController overlook { get { return SingletonBehaviour<OverlookController>.Instance; } }
		
		public static readonly Color semitransparentColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);
		public static readonly Color vLineSemiColor = new Color(1.0f, 1.0f, 1.0f, 0.25f);
		
		/// <summary>
		/// This one static level is shared by every subclass; BuildingBuyEffect adds and removes
		/// its GUI filter at this level.
		/// </summary>
		protected static FilterLevel movingPermissionLevel = FilterLevel.LEVEL_1;
        
        protected virtual void SetupInputMode()
        {
            // By default all five input flags are off.
            gridInput.SetMode(
                false,
                false,
                false,
                false,
                false);
        }

        void Awake()
        {
            // Because this runs in Awake, the input mode is set once when Unity calls Awake on the
            // component.
            SetupInputMode();
        }
        
        protected void ShowAllBuildings()
        {
            // Showing and hiding only toggle the hideWithoutRoad flag on the shared
            // BackBuildingViewManager.
            SingletonBehaviour<BackBuildingViewManager>.Instance.hideWithoutRoad = false;
        }
        
        protected void HideAllBuildings()
        {
            SingletonBehaviour<BackBuildingViewManager>.Instance.hideWithoutRoad = true;
        }
	}
}
