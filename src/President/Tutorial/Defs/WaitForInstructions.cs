/*
 * Tutorial steps, each tied by its SubClass attribute to a TutorialInstructionType. Most are
 * WaitableInstructions whose Wait coroutine yields a frame at a time until a game condition holds,
 * such as a fade, a session phase, elapsed time, a touch, a building selection, a button click or
 * a ready GUI event queue. The building-tap steps lock the SELECT_BUILDING feature and put the
 * target id in features.param while they wait, then unlock it and set param back to 0.
 * WaitForTouchFactoryBuilding needs Execute to run before Wait, because Execute picks the building
 * that Wait uses. The two camera steps act at once in Execute and pair up: one starts a zoom loop
 * and the other stops it.
 */
namespace President.Tutorial.Defs
{
	using App;
	using Models;
	using Grid;
	using System;
	using UnityEngine;
	using Views;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Binders;
    using ViewModels;
    using President.Tweening;
    using President.Models.Defs;

    [SubClass (TutorialInstructionType.WAIT_FOR_LOAD_FRIEND_LIST), Describe("待機/フレンドリストのロードが終わるまで")]
    public class WaitForLoadFriendListInstrcution : WaitableInstruction
    {
        /// <summary>
        /// Finds the panel registered as "FriendPanel2" and checks isLoading on the view model
        /// bound to it.
        /// </summary>
        public override IEnumerator Wait()
        {
            Panel FriendPanel = SingletonBehaviour<PanelManager>.Instance.GetPanel ("FriendPanel2");
            BindingContext mBindContext = FriendPanel.GetComponent<BindingContext> ();
            if (mBindContext != null) {
                ViewModel model = mBindContext.viewModel;
                var friendModel = model as FriendViewModel;
                // Yields every frame while the list is loading. A missing BindingContext ends the
                // step without waiting.
                while (friendModel.isLoading) {
                    yield return 0;
                }
            }
        }
    }

    [SubClass(TutorialInstructionType.WAIT_FOR_MULTI), Describe("待機/マルチの画面に移動するまで")]
	public class WaitForMultiInstruction : WaitableInstruction
    {
        /// <summary>
        /// Ends in the first frame in which the Fade singleton reports IsPlaneComplete, with no
        /// yield if it already does.
        /// </summary>
        public override IEnumerator Wait ()
        {
            while (!SingletonBehaviour<Fade>.Instance.IsPlaneComplete) {
                yield return 0;
            }
        }
    }

    [SubClass (TutorialInstructionType.WAIT_FOR_MULTI_FINISH), Describe("待機/マルチが終了するまで")]
    public class WaitForMultiFinishInstruction : WaitableInstruction
    {
        /// <summary>
        /// Waits in two phases: first until the session is multi, then until the area's endAt time
        /// has passed.
        /// </summary>
        public override IEnumerator Wait ()
        {
            while (!Session.current.isMulti) {
                yield return 0;
            }
            while (true) {
                var remainTime = Session.current.areaSetting.endAt - President.TimeProvider.time;
                // Rounding up keeps the step waiting through the last partial second: 0.2 s left
                // gives 1, so it yields again, while 0 or −0.5 s gives 0 or less, so it breaks.
                var timer_remain_sec = Mathf.CeilToInt ((float)remainTime.TotalSeconds);
                if (timer_remain_sec <= 0) {
                    yield break;
                } else {
                    yield return 0;
                }
            }
        }
    }

	[SubClass(TutorialInstructionType.WAIT_FOR_SECONDS), Describe("待機/指定した秒数待つ")]
	public class WaitForSecondsInstrcution : WaitableInstruction
	{
        [SerializableField("seconds", "秒数")]
        private float seconds;

		/// <summary>
		/// Uses scaled Time.time, so changes to the time scale stretch the wait; with seconds at 0
		/// or below it ends without yielding.
		/// </summary>
		public override IEnumerator Wait()
		{
			float startTime = Time.time;
			while (Time.time - startTime < this.seconds)
			{
				yield return 0;
			}
		}
	}

    [SubClass(TutorialInstructionType.WAIT_FOR_STATE_GACHA), Describe("待機/GachaStateに遷移するのを待つ")]
    public class WaitForStateGachaInstruction : WaitableInstruction
    {
        public override IEnumerator Wait()
        {
            // Hands the wait to Main; this step has no condition of its own.
            yield return SingletonBehaviour<Main>.Instance.WaitForState<President.App.MainStates.GachaState>();
        }
    }

    [SubClass(TutorialInstructionType.WAIT_FOR_STATE_IN_GAME), Describe("待機/InGameStateに遷移するのを待つ")]
    public class WaitForStateInGameInstruction : WaitableInstruction
    {
        public override IEnumerator Wait()
        {
            yield return SingletonBehaviour<Main>.Instance.WaitForState<President.App.MainStates.InGameState>();
        }
    }

    [SubClass(TutorialInstructionType.WAIT_FOR_TOUCH), Describe("待機/タップ")]
    public class WaitForTouchInstruction : WaitableInstruction
    {
        /// <summary>
        /// Waits in three phases: until any touch still held from earlier is lifted, then for a new
        /// touch, then for that touch to lift. The step ends on release.
        /// </summary>
        public override IEnumerator Wait()
        {
            while (InputManager.touches.Length != 0)
            {
                yield return 0;
            }

            while (InputManager.touches.Length == 0)
            {
                yield return 0;
            }

            while (InputManager.touches.Length != 0)
            {
                yield return 0;
            }

        }
    }

    [SubClass(TutorialInstructionType.WAIT_FOR_TOUCH_BUILDING), Describe("待機/建物をタップ")]
    public class WaitForTouchBuilding : WaitableInstruction
    {
        /// <summary>
        /// Target id, written into features.param for as long as the step waits.
        /// </summary>
        [SerializableField("buildingId")]
        private int buildingId;

        public override IEnumerator Wait ()
        {
            // Lock and param stay in place until both wait loops finish, and are restored below.
            facade.features[FeatureType.SELECT_BUILDING].Lock ();
            facade.features.param = this.buildingId;
            // Waits until any building is selected.
            while (!input.selectedBuilding)
            {
                yield return 0;
            }

            // Holds while the target stays selected and ends when the selection clears or changes;
            // if the first selection was another building, this ends at once.
            while (input.selectedBuilding != null &&
                input.selectedBuilding.buildingModel != null &&
                input.selectedBuilding.buildingModel.buildingId == this.buildingId) {

                yield return 0;
            }
            facade.features [FeatureType.SELECT_BUILDING].Unlock ();
            facade.features.param = 0;
        }
    }

    [SubClass(TutorialInstructionType.WAIT_FOR_TOUCH_SKILL_BUILDING), Describe("待機/特定のスキルを持つ建物をタップ")]
    public class WaitForTouchFactoryBuilding : WaitableInstruction
    {
        [SerializableField("skilltype")]
        private PassiveSkillType m_type;
        /// <summary>
        /// Set by Execute to the first grid building whose model has any skill of m_type, or null
        /// if none has one.
        /// </summary>
        private Building m_building;

        public override void Execute (TutorialController controller)
        {
            m_building =
                SingletonBehaviour<GridFacade>.Instance
                .buildings
                .FirstOrDefault (x => x.buildingModel.HasAnySkill (m_type));
        }

        public override IEnumerator Wait ()
        {
            // With no matching building the step ends at once, without locking anything.
            if (m_building != null) {
                facade.features [FeatureType.SELECT_BUILDING].Lock ();
                facade.features.param = m_building.buildingModel.buildingId;
                while (!input.selectedBuilding)
                {
                    yield return 0;
                }
                while (input.selectedBuilding != null &&
                       input.selectedBuilding.buildingModel != null &&
                       input.selectedBuilding.buildingModel.buildingId == m_building.buildingModel.buildingId)
                {
                    yield return 0;
                }
                facade.features [FeatureType.SELECT_BUILDING].Unlock ();
                facade.features.param = 0;
            }
        }
    }

    [SubClass(TutorialInstructionType.WAIT_FOR_TOUCH_INFOBTN), Describe("待機/ストアのインフォボタンのタップ")]
    public class WaitForTouchBtnInstruction : WaitableInstruction
    {
        /// <summary>
        /// Used as 1 unless the data sets it.
        /// </summary>
        [SerializableField("storeID"), Optional()]
        private int m_storeID = 1;

        public override IEnumerator Wait()
        {
            var panel = GameUI.Instance.transform.FindChild("BottomArea/UIStoreManualPanel");

            IEnumerable<GameObject> cells = null;
            IEnumerator<GameObject> cenum = null;
            while (true)
            {
                var cell = cenum.Current;
                var model = cell.GetComponent<BindingContext>().viewModel as IBuildingStoreItem;
                if ((model as StoreBuildingDef).id == m_storeID)
                {
                    break;
                }
            }
            yield return 1;
            input.enabled = false;
            while (true)
            {
                yield return 0;
            }
        }
    }

    [SubClass (TutorialInstructionType.WAIT_FOR_VIEW_MODE_ON), Describe("待機/ViewModeがOnになるまで")]
    public class WaitForViewModeOnInstruction : WaitableInstruction
    {
        public override IEnumerator Wait ()
        {
            // Polls the BackBuildingViewManager flag each frame.
            while (!SingletonBehaviour<BackBuildingViewManager>.Instance.isActive) {
                yield return 0;
            }
        }
    }
    [SubClass (TutorialInstructionType.WAIT_FOR_TOUCH_UI_BUTTON), Describe("待機/ボタンをタップ")]
    public class WaitForClickButtonInstruction : WaitableInstruction
    {
        /// <summary>
        /// Compared to the name of ButtonBase.LastClickButton, so any button with this name
        /// matches.
        /// </summary>
        [SerializableField("buttonName")]
        private string m_button = string.Empty;
        /// <summary>
        /// "GameUI" maps to GameUI.Instance; any other name is looked up through PanelManager.
        /// </summary>
        [SerializableField("panel", "指定パネルのUI全アンロック"), Optional()]
        private string m_panelName;

        public override IEnumerator Wait ()
        {
            Panel panel = null;
            if (m_panelName != string.Empty) {
                if (m_panelName == "GameUI") {
                    panel = GameUI.Instance;
                } else {
                    panel = SingletonBehaviour<PanelManager>.Instance.GetPanel (m_panelName);
                }
            }

            // Only the name of the last clicked button is checked, so a matching button already
            // stored there ends the step on its first frame.
            while (true) {
                if (ButtonBase.LastClickButton != null) {
                    if (ButtonBase.LastClickButton != null && ButtonBase.LastClickButton.name == m_button) {
                        if (panel != null) {
                            // Colliders locked by PanelUIColliderManager are turned back on only
                            // when a panel was resolved, and only then is the manager reset.
                            var colliders = PanelUIColliderManager.GetLockUIList ();
                            foreach (var col in colliders) {
                                if (col != null) {
                                    col.enabled = true;
                                }
                            }
                            PanelUIColliderManager.Reset ();
                        }
                        // One extra frame passes before the step completes.
                        yield return 0;
                        yield break;
                    }
                }
                yield return 0;
            }
        }
    }

    [SubClass(TutorialInstructionType.WAIT_FOR_GUI_EVENT_QUEUE_READY), Describe("待機/GUIEvent表示終了を待つ")]
    public class WaitGUIEventInstruction : WaitableInstruction
    {
        public override IEnumerator Wait()
        {
            // Lets one frame pass, then checks every 0.5 s until the queue is ready to show and no
            // filter is active on it.
            yield return 0;
            while (!SingletonBehaviour<GUIEventQueue>.Instance.isReadyForShow || Core.FilterExtensions.isFiltering(SingletonBehaviour<GUIEventQueue>.Instance))
            {
                yield return new WaitForSeconds(0.5f);
            }
        }
    }

    [SubClass (TutorialInstructionType.MOVE_AND_ZOOM_CAMERA), Describe ("")]
    public class MoveAndZoomInstructions : TutorialInstruction
    {
        public override void Execute (TutorialController controller)
        {
            // Starts a ping-pong zoom loop with quadratic easing that keeps running until
            // EndCameraInstructions stops it.
            SingletonBehaviour<GridCamera>.Instance.ZoomTo (260f, 10f, Methods.easeInOutQuad, LoopMode.PINGPONG);
        }
    }

    [SubClass (TutorialInstructionType.END_CAMERA), Describe ("")]
    public class EndCameraInstructions : TutorialInstruction
    {
        public override void Execute (TutorialController controller)
        {
            // Ends the zoom loop started by MoveAndZoomInstructions.
            SingletonBehaviour<GridCamera>.Instance.StopZoomLoop ();
        }
    }
}
