/*
 * Runs the layout editor for one saved town layout, and Setup must supply the save data before
 * entry. Entry snapshots the user's own buildings, removes them, and fills the field from the
 * saved layout by taking buildings from a temporary pool built from the removed buildings and
 * storage. Leaving removes whatever is on the field and puts the snapshot back, and OnSave writes
 * the edited layout into the save data. Bulk changes turn off automatic resource updates and
 * recalculate once at the end. Any building event marks the layout as edited, which makes
 * cancelling ask for confirmation.
 */
using System.Collections.Generic;
using System.Linq;
using President.Common;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Models.Managers;
using President.ViewModels;
using President.Views;
using UnityEngine;

namespace President.App.MainStates
{
    public class EditSaveDataState : PlayingState
    {
        /// <summary>
        /// Load reads this, and OnSave writes buildings and a screenshot into it; it is only set by
        /// Setup, which must run before EnterImpl.
        /// </summary>
        EditSaveDataModel m_data;
        List<BuildingModel> m_storedBuildings;
        /// <summary>
        /// Set by any building event and cleared by Setup and OnSave; OnCancel asks for
        /// confirmation only while it is true.
        /// </summary>
        bool m_edited;

        public void Setup(EditSaveDataModel data)
        {
            m_data = data;
            m_edited = false;
        }

        protected override void EnterImpl()
        {
        	// Paired with RestoreInsufficients, which is the last step of LeaveImpl.
        	currentUser.buildings.StoreInsufficients();
            gameUI.Edit();
            MobController.Instance.RemoveAllMob();
            // These three locks and the message mode are undone in the same group in LeaveImpl.
            Core.LockExtensions.Lock(MobController.Instance);
			Core.LockExtensions.Lock(currentUser);
            LayerManager.Instance.MessageMode();
            Core.LockExtensions.Lock(Session.current.calculator);
            var ctrl = facade.GetComponent<TroubleInfoController>();
            if (ctrl != null)
                ctrl.Clear();

            // Every handler added here is removed in LeaveImpl, so a new one must be added in both
            // places.
            gameUI.OnInfoWindow += OnInfoWindow;
            gameUI.viewModel.OnView += OnView;
            gameUI.viewModel.OnEditCancel += OnCancel;
            gameUI.viewModel.OnEditSave += OnSave;
            gameUI.viewModel.OnEditDeleteAll += OnDeleteAll;
            gameUI.viewModel.OnEditDeleteMode += OnDeleteMode;
            gameUI.viewModel.OnEditCopy += OnCopy;
            gameUI.SingleStorageButton.OnSelectBuilding += OnSelectStorage;

            // ToList takes a fixed copy, so removing the buildings below doesn't change what is
            // iterated or what LeaveImpl restores.
            m_storedBuildings = currentUser.buildings.Own(currentUser).ToList();

            // The pool is built from the live buildings before they are removed, plus storage, and
            // Load takes the saved layout out of it.
            currentUser.temporaryBuildings = new TemporaryBuildings(
                        currentUser.buildings.Own(currentUser),
                        facade.storageBuildings);
            // Suppresses per-change resource updates during the bulk remove and add; the resources
            // are recomputed once after the loop.
            currentUser.buildings.dontUpdateResourcesAutomatically = true;
            foreach (var building in m_storedBuildings)
            {
                currentUser.buildings.Remove(building);
            }

            var lists = Load();
            foreach (var building in lists)
            {
            	currentUser.buildings.AddWeak(building);
                currentUser.buildings.Manage(building);
            }
            currentUser.buildings.dontUpdateResourcesAutomatically = false;
            currentUser.buildings.UpdateResources();
            currentUser.buildings.UpdateAvailablePassiveSkill();
            // Subscribed only after loading, so filling the field from the save data does not mark
            // the layout as edited.
            currentUser.buildings.OnEvent += HandleBuildingEvent;

			gameUI.ResetPopulation();
            gameUI.SingleStorageButton.Reset();
            gameUI.SingleStorageButton.Show(false);
            // Buildings are first registered as models above, and view objects are created only
            // after the UI counters are reset.
            foreach (var building in lists)
            {
                var b = facade.CreateBuilding(building, BuildingConfig.GetNormal(building));
                facade.AddBuilding(b);
            }
        }

        protected override void LeaveImpl()
        {
            gameUI.OnInfoWindow -= OnInfoWindow;
            gameUI.viewModel.OnView -= OnView;
            gameUI.viewModel.OnEditCancel -= OnCancel;
            gameUI.viewModel.OnEditSave -= OnSave;
            gameUI.viewModel.OnEditDeleteAll -= OnDeleteAll;
            gameUI.viewModel.OnEditDeleteMode -= OnDeleteMode;
            gameUI.viewModel.OnEditCopy -= OnCopy;
            gameUI.SingleStorageButton.OnSelectBuilding -= OnSelectStorage;

            currentUser.buildings.OnEvent -= HandleBuildingEvent;

            // Reverses EnterImpl: it drops the edited layout and re-adds the snapshot, again with
            // resource updates held until the end.
            currentUser.buildings.dontUpdateResourcesAutomatically = true;
            foreach (var building in currentUser.buildings.Own(currentUser).ToList())
            {
                currentUser.buildings.Remove(building);
            }

            foreach (var building in m_storedBuildings)
            {
                currentUser.buildings.AddWeak(building);
                currentUser.buildings.Manage(building);
            }
            currentUser.buildings.dontUpdateResourcesAutomatically = false;
            currentUser.buildings.UpdateResources();
			currentUser.buildings.UpdateAvailablePassiveSkill();
			
            // Storage mode is left before the normal view is restored and the snapshot is redrawn.
            if (facade.isStorageMode)
                facade.StartNormal();
            
            gameUI.ResetPopulation();
            gameUI.View();
            foreach (var building in m_storedBuildings)
            {
                var b = facade.CreateBuilding(building, BuildingConfig.GetNormal(building));
                facade.AddBuilding(b);
            }

            Core.LockExtensions.Unlock(MobController.Instance);
            Core.LockExtensions.Unlock(currentUser);
            LayerManager.Instance.NormalMode();
            Core.LockExtensions.Unlock(Session.current.calculator);

            // The pool is cleared only after the snapshot is back, and RestoreInsufficients must
            // follow the earlier StoreInsufficients.
            currentUser.temporaryBuildings = null;
            m_storedBuildings = null;
        	currentUser.buildings.RestoreInsufficients();
        }

        void HandleBuildingEvent(Models.Buildings.Event obj)
        {
            m_edited = true;
        }

        void OnInfoWindow(UserModel user, Building building)
        {
            var viewModel = new InfoWindowViewModel(building.buildingModel);
            PanelManager.Instance.Show<BasicPanel>("InfoWindowPanel", viewModel);
        }

        void OnView()
        {
            var managers = SingletonBehaviour<BackBuildingViewManager>.Instance;
            bool isActive = true;
            // XOR with true flips the flag: true becomes false, and false becomes true.
            managers.isActive ^= isActive;
            gameUI.viewModel.SetDirty();
            gameUI.viewModel.CloseMinorUI();
        }

        protected void OnCancel()
        {
            if (m_edited) {
                var s = GameString.GetString(Message.Common_msg.EDIT_CONFIRM_CLOSE);
                gameUI.ShowConfirmPanel(s, () => Enter<EditSelectState>(), () => { });
            } else {
                Enter<EditSelectState>();
            }
        }

        public override void OnBack()
        {
            OnCancel();
        }

        void OnSelectStorage(BuildingParameterDef param, System.Action callback, bool isDrag)
        {
            // A drag starts from the first touch's screen position; a tap passes Vector2.zero.
            var screenPos = isDrag ? InputManager.Instance.GetTouches()[0].position : Vector2.zero;
            facade.StartMoveFromTemporaryStorage(param, callback, isDrag, screenPos);
            // The UI refresh is put off by one frame, after the move has started.
            UnityUtils.InvokeAfterFrame(this, () => gameUI.viewModel.SetDirty());
        }

        void OnCopy()
        {
            if (facade.isStorageMode)
                facade.StartNormal();
            gameUI.viewModel.SetDirty();
            var s = GameString.GetString(Message.Common_msg.EDIT_CONFIRM_LOAD);
            gameUI.ShowConfirmPanel(s, Copy, () => { });
        }

        /// <summary>
        /// Moves every own building back into the pool, then refills the field param by param
        /// through RestoreAll, which matches them against the entry snapshot, so the editor takes
        /// the town as it was before editing.
        /// </summary>
        void Copy()
        {
            currentUser.buildings.dontUpdateResourcesAutomatically = true;
            foreach (var building in currentUser.buildings.Own(currentUser).ToList())
            {
                currentUser.buildings.Remove(building);
                currentUser.temporaryBuildings.Restore(building);
            }

            var lists = new List<BuildingModel>();
            foreach (var param in currentUser.temporaryBuildings.GetParams())
            {
                lists.AddRange(RestoreAll(param));
            }
            foreach (var building in lists)
            {
                currentUser.buildings.AddWeak(building);
                currentUser.buildings.Manage(building);
            }
            currentUser.buildings.dontUpdateResourcesAutomatically = false;
            currentUser.buildings.UpdateResources();
			currentUser.buildings.UpdateAvailablePassiveSkill();
			
            gameUI.ResetPopulation();
            gameUI.SingleStorageButton.Reset();
            foreach (var building in lists)
            {
                var b = facade.CreateBuilding(building, BuildingConfig.GetNormal(building));
                facade.AddBuilding(b);
            }
        }

        protected void OnDeleteAll()
        {
            if (facade.isStorageMode)
                facade.StartNormal();
            gameUI.viewModel.SetDirty();
            var s = GameString.GetString(Message.Common_msg.EDIT_CONFIRM_DELETE);
            gameUI.ShowConfirmPanel(s, DeleteAll, () => { });
        }

        /// <summary>
        /// Only storable buildings go back into the pool; non-storable ones stay on the field.
        /// </summary>
        protected void DeleteAll()
        {
            currentUser.buildings.dontUpdateResourcesAutomatically = true;
            var list = currentUser.buildings.Own(currentUser).ToList();
            foreach (var building in list.Where(b => b.def.isStorable))
            {
                currentUser.buildings.Remove(building);
                currentUser.temporaryBuildings.Restore(building);
            }
            currentUser.buildings.dontUpdateResourcesAutomatically = false;
            currentUser.buildings.UpdateResources();
			currentUser.buildings.UpdateAvailablePassiveSkill();
			
            gameUI.ResetPopulation();
            gameUI.SingleStorageButton.Reset();
        }

        protected void OnDeleteMode()
        {
            if (facade.isStorageMode) {
                facade.StartNormal();
            } else {
                facade.StartStorageMode();
            }
            gameUI.viewModel.SetDirty();
        }

        protected void OnSave()
        {
            if (facade.isStorageMode)
                facade.StartNormal();
            gameUI.viewModel.SetDirty();

            var list = currentUser.buildings.Own(currentUser).ToList();
            var buildings = new List<BuildingSaveDataModel>();
            foreach (var building in list)
            {
                var data = new BuildingSaveDataModel(building);
                // The saved reference is replaced by the row hash the pool maps this building's
                // hash to, not the hash of the placed model itself.
                var hash = currentUser.temporaryBuildings.GetRowHash(data.building.hash);
                data.building = new CollectionManager<BuildingModel>.Ref(hash);
                buildings.Add(data);
            }

            var screenShot = SingletonBehaviour<GridCamera>.Instance.TakeScreensShotTexture2D();

            if (screenShot != null)
            {
                // Unity's Object.Destroy defers destruction to the end of the frame, so the
                // texture can still be encoded on the next line.
                Object.Destroy(screenShot);
                var bytes = screenShot.EncodeToPNG();
                if (bytes != null)
                    m_data.WriteScreenShot(bytes);
            }

            m_data.buildings = buildings;
            Main.Instance.playerPrefsModel.Save();

            // Flash effect: fades in from white, then resets the fade colour to transparent black
            // once the fade finishes.
            Fade.Instance.SetColor(Color.white);
            Fade.Instance.In(() => {
                Fade.Instance.SetColor(new Color(0, 0, 0, 0));
            });
            SoundManager.Instance.PlaySE("154_tap_camera");

            gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.EDIT_ALERT_SAVE), () => Enter<EditSelectState>());
            // Cleared so a cancel issued before the alert is dismissed does not ask to confirm
            // unsaved changes.
            m_edited = false;
        }

        List<BuildingModel> Load()
        {
            var list = new List<BuildingModel>();
            // Each saved entry is taken from the pool by param, position and rotation; entries the
            // pool can't supply come back null and are dropped.
            if (m_data.buildings != null) {
                list.AddRange(m_data.buildings
                            .Select(b => currentUser.temporaryBuildings
                                 .Take(b.param, b.x, b.y, b.rotate, currentUser))
                            .Where(temp => temp != null));
            }
            // Non-storable params still in the pool must go back on the field, so they take
            // priority over the saved layout.
            var overFlows = currentUser.temporaryBuildings.GetParams().Where(param => !param.Value.building.isStorable);
            foreach (var overFlow in overFlows)
            {
                var overFlowBuildingParameters = RestoreAll(overFlow);
                foreach (var overFlowBuildingParameter in overFlowBuildingParameters)
                {
                    // Any loaded building whose area collides with a forced one is returned to the
                    // pool and dropped; for example, a saved shop overlapping a non-storable
                    // building's snapshot spot is removed.
                    var overlapList =
                            list.Where(b => President.Models.IAreaExtensions.IsCollided(
                                               Core.BuildingGeometryExtensions.GetArea(b),
                                               Core.BuildingGeometryExtensions.GetArea(overFlowBuildingParameter)))
                                .ToList();
                    foreach (var overlap in overlapList)
                    {
                        currentUser.temporaryBuildings.Restore(overlap);
                        list.Remove(overlap);
                    }
                }
                list.AddRange(overFlowBuildingParameters);
            }
            return list;
        }

        /// <summary>
        /// Repeats TakeFromField for one param until it returns null, collecting each building
        /// taken. The row hash of each result names a snapshot entry, and that entry is removed
        /// from a local copy so it is not matched twice while m_storedBuildings stays intact.
        /// </summary>
        List<BuildingModel> RestoreAll(Def<BuildingParameterDef>.Ref param)
        {
            var list = new List<BuildingModel>();
            var lists = m_storedBuildings.ToList();
            while (true) {
                var overFlow = currentUser.temporaryBuildings.TakeFromField(param, lists, currentUser);
                if (overFlow == null) {
                    break;
                }
                var hash = currentUser.temporaryBuildings.GetRowHash(overFlow.hash);
                // First throws if no snapshot entry has that row hash, so every building taken
                // here must correspond to one in the snapshot.
                var restore = lists.First(t => t.hash == hash);
                lists.Remove(restore);
                list.Add(overFlow);
            }
            return list;
        }
    }
}
