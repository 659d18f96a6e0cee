/*
 * Runs the screen where the player picks a saved layout preset and applies it to their town.
 * Applying detaches every owned building, then decides which ones stay where they are: those that
 * cannot be stored or moved, that do not fit their preset spot, or whose promotion group the
 * preset would split. The rest move to their preset entries, and the remaining entries are filled
 * from a pool of leftover and stored buildings; what stays in the pool becomes storage. If storage
 * would overflow, every building is put back as it was; otherwise two coroutines send the layout
 * and build the views, and the second unlocks the panel and user after the first finishes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using President.Common;
using President.Models;
using President.Models.Apis;
using President.Grid;
using President.Models.Defs;
using President.Models.Managers;
using System.Collections;
using President.Models.Apis.Responses;

namespace President.App.MainStates
{
    public partial class EditSelectState : PlayingState
    {
        BasicPanel m_panel;
        EditPanelViewModel m_view;
        /// <summary>
        /// True while RequestLayout is still sending; CreateBuilding waits on it before unlocking.
        /// </summary>
        bool m_waitRequest;
        /// <summary>
        /// Set before the coroutines start and cleared by CreateBuilding once resources are
        /// recalculated.
        /// </summary>
        bool m_waitCalc;

        /// <summary>
        /// Shows the edit panel with a fresh view model and wires its close, load and edit requests
        /// to this state.
        /// </summary>
        protected override void EnterImpl()
        {
            m_view = new EditPanelViewModel();
            m_panel = panels.Show<BasicPanel>("EditPanel", m_view);
            
            m_view.OnRequestClose += Close;
            m_view.OnLoadSaveData += Apply;
            m_view.OnEditSaveData += Edit;
        }

        /// <summary>
        /// The preset name is formatted into the confirmation text; cancelling does nothing, and
        /// ApplyExecute runs only on OK.
        /// </summary>
        void Apply(EditSaveDataModel data)
        {
            var msg = GameString.GetString(Message.Common_msg.EDIT_CONFIRM_APPLY);
            msg = string.Format(msg, data.name);

            gameUI.ShowConfirmPanel(msg,
                () => ApplyExecute(data),
                () => { });
        }

        void ApplyExecute(EditSaveDataModel data)
        {
            // Both guards return before anything is locked or detached, so a rejected preset
            // leaves the town untouched.
            if (data.buildings.Count == 0)
            {
                gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.EDIT_ERROR_NO_SAVEDATA), () => { });
                return;
            }

            if (Session.current.hasSurpriseEvent)
            {
                gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.EDIT_ERROR_EVENT), () => { });
                return;
            }

            // Panel and user stay locked until CreateBuilding ends, or until the storage rollback
            // below unlocks them.
            m_panel.Lock();
            facade.currentUser.Lock();

            MobController.Instance.RemoveAllMob();

            var user = facade.currentUser;
            // remain holds owned buildings that cannot go to storage, strge those that cannot be
            // moved; both are filtered before DetachedBuildings detaches anything, so they still see the full
            // owned set.
            var remain = user.buildings.Own(user).Where(f => !f.IsStorable(user)).ToList();
            var strge = user.buildings.Own(user).Where(f => !f.IsMoveable(user)).ToList();

            var temp = new OwnedSnapshot(user);
            // DetachedBuildings detaches every owned building from the user. Each one must then be either put
            // back through Restore or left in DetachedBuildings and deleted by RemoveAll below.
            var curr = new DetachedBuildings(user);
            // Records each detached building's current placement so the storage rollback can put
            // it back exactly.
            var removed = curr.ToDictionary(b => b, b => new BuildingSaveDataModel(b));
            // Working copy of the preset; an entry is removed once a building is matched to it, so
            // no entry serves two buildings.
            var savedata = data.buildings.ToList();

            // Set whenever a building cannot follow the preset; CreateBuilding then shows
            // EDIT_ERROR_CONSTRUCT.
            var confirm = false;

            //プリセットにないものは退避
            {
                // Entries are consumed as they match, so with two unstorable buildings of one kind
                // and one entry, the second finds nothing and is kept in place.
                var tempdata = savedata.ToList();
                var keptBuildings = new HashSet<BuildingModel>();

                foreach (var b in remain)
                {
                    Func<BuildingSaveDataModel, bool> hit = (s) => s.Hit(b);
                    var isExists = tempdata.FirstOrDefault(hit);
                    if (isExists != null)
                    {
                        tempdata.Remove(isExists);
                        continue;
                    }
                    // The whole promotion group is kept, not only b, so a promotion is never split
                    // between kept and moved buildings.
                    keptBuildings.AddRange(GetCombinedBuildings(b, curr.ToList()));
                    confirm = true;
                }

                // Kept buildings are restored at their current spot and leave remain and strge, so
                // no later step moves them.
                foreach (var b in keptBuildings)
                {
                    remain.Remove(b);
                    strge.Remove(b);
                    curr.Restore(b);
                }
            }

            // Each unmovable building stays where it is and consumes its matching entry, so no
            // other building is moved onto that entry.
            foreach (var f in strge)
            {
                BuildingSaveDataModel entry = savedata.First(s => s.Hit(f));
                savedata.Remove(entry);
                remain.Remove(f);
                curr.Restore(f);

                if (f.def.isMoveable)
                {
                    confirm = true;
                }
            }

            // Restoring buildings in place can block spots others need, so the checks repeat until
            // a pass restores nothing. Each productive pass takes buildings out of remain, so the
            // loop ends.
            while (true)
            {
                var p = new HashSet<BuildingModel>();
                {
                    // Fresh copy per check, because IsPlacable and IsValidPromotion consume the
                    // entries they match.
                    var tempdata = savedata.ToList();
                    foreach (var b in remain.ToList().Where(b => !IsPlacable(b, tempdata)))
                    {
                        var targets = GetCombinedBuildings(b, curr.ToList());
                        p.AddRange(targets);
                    }

                    tempdata = savedata.ToList();
                    // The snapshot is passed so a promotion group is found whole even when some
                    // members are already restored.
                    foreach (var b in remain.Where(b => !IsValidPromotion(b, tempdata, temp)))
                    {
                        p.AddRange(GetCombinedBuildings(b, curr.ToList()));
                    }
                }

                var searched = false;
                foreach (var b in p)
                {
                    // A group member may have no entry of its own, so the lookup can miss.
                    var hit = savedata.FirstOrDefault(s => s.Hit(b));
                    if (hit != null)
                    {
                        savedata.Remove(hit);
                    }
                    remain.Remove(b);
                    curr.Restore(b);
                    searched = true;
                    confirm = true;
                }

                if (!searched)
                    break;
            }




            var buildings = new List<BuildingModel>();
            // Promoting groups move together: each member takes its entry, has it applied and is
            // restored, grouped within remain only.
            foreach (var b in remain.Where(f => f.toBePromoted).ToList())
            {
                foreach (var s in GetCombinedBuildings(b, remain))
                {
                    var entry = savedata.First(ss => ss.Hit(s));
                    savedata.Remove(entry);
                    remain.Remove(s);

                    buildings.Add(s);

                    entry.Apply(s);
                    curr.Restore(s);
                }
            }

            // Every building still in remain takes its entry and moves to it.
            foreach (var f in remain)
            {
                var entry = savedata.First(ss => ss.Hit(f));
                savedata.Remove(entry);

                buildings.Add(f);

                entry.Apply(f);
                curr.Restore(f);
            }

            // Leftover entries that exactly describe a still-detached building (same hash, x, y
            // and rotation) keep that building in place if the spot is free; e.g. an entry at
            // (3,5) unrotated restores a detached building of that hash at (3,5).
            foreach (var s in savedata.ToList())
            {
                var mm = curr.FirstOrDefault(f => f.hash == s.building.hash && f.x == s.x && f.y == s.y && f.rotation == s.rotate);
                if (mm != null)
                {
                    var shape = mm.GetShape(s.rotate);
                    var area = new RectArea(s.x, s.y, (int)shape.x, (int)shape.y);
                    if (facade.IsPlacable(area, new List<IBuildingModel>() { mm }))
                    {
                        curr.Restore(mm);
                        savedata.Remove(s);
                    }
                }
            }

            // The pool is built from the buildings still detached plus the stored ones.
            currentUser.temporaryBuildings = new TemporaryBuildings(curr, SingletonBehaviour<GridFacade>.Instance.storageBuildings);

            var added = new List<BuildingModel>();
            foreach (var s in savedata)
            {
                // Take gives null when the pool has nothing for this entry's param, and the entry
                // is skipped.
                var model = currentUser.temporaryBuildings.Take(s.param, s.x, s.y, s.rotate, currentUser);
                if (model != null)
                {
                    var taken = model;
                    var hash = currentUser.temporaryBuildings.GetRowHash(model.hash);
                    ((IHashSettable)model).SetHash(hash);
                    model = ((LockedBuildingModel)model).GetUnlockedModel();

                    // If a still-detached building has the unlocked model's hash, that building is
                    // reused and moved instead of a new one.
                    var any = curr.FirstOrDefault(f => f.hash == model.hash);
                    if (any != null)
                    {
                        model = any;
                    }

                    var shape = model.GetShape(s.rotate);
                    var area = new RectArea(s.x, s.y, (int)shape.x, (int)shape.y);
                    // The spot is blocked, so the taken building goes back to the pool and will be
                    // stored. One not on the field comes from storage, past the purchase limit.
                    if (!facade.IsPlacable(area, new List<IBuildingModel>() { model }, fromStorage: any == null))
                    {
                        currentUser.temporaryBuildings.Restore(taken);
                    }
                    else
                    {
                        // A detached building is moved to the entry; one from storage is
                        // registered as new, and its view is created later.
                        if (any != null)
                        {
                            buildings.Add(any);
                            s.Apply(any);
                            curr.Restore(any);
                        }
                        else
                        {
                            added.Add(model);
                            currentUser.buildings.AddWeak(model);
                            currentUser.buildings.Manage(model);
                        }
                    }
                }
            }

            // Storage cannot hold what the pool still contains, so the whole apply is undone.
            if (facade.currentUser.storageBuildings.capacity < currentUser.temporaryBuildings.Count())
            {
                // Unregisters every owned building, including those just added from the pool, then
                // re-registers the originals with their recorded placement.
                foreach (var b in currentUser.buildings.Own(currentUser).ToList())
                {
                    currentUser.buildings.RemoveWeak(b);
                    currentUser.buildings.Unmanage(b);
                }

                foreach (var r in removed)
                {
                    r.Value.Apply(r.Key);
                    currentUser.buildings.AddWeak(r.Key);
                    currentUser.buildings.Manage(r.Key);
                }

                m_panel.Unlock();
                facade.currentUser.Unlock();
                gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.EDIT_ERROR_STORAGE), () => { });

                return;
            }


            // Reached only when the storage check passes, so buildings are deleted only on a
            // successful apply.
            curr.RemoveAll();

            var storage = new List<BuildingModel>();
            // Storage is rebuilt from the pool: each param's count is added, then the pool is
            // drained with Take until it returns null, each drained model getting its row hash.
            facade.currentUser.storageBuildings.Clear();
            foreach (var p in facade.currentUser.temporaryBuildings.GetParams().ToList())
            {
                var count = facade.currentUser.temporaryBuildings.GetCount(p);
                facade.currentUser.storageBuildings.Add(p.Value, count, false, false);
                for (BuildingModel s = null; (s = facade.currentUser.temporaryBuildings.Take(p, 0, 0, false, user)) != null;)
                {
                    var hash = currentUser.temporaryBuildings.GetRowHash(s.hash);
                    ((IHashSettable)s).SetHash(hash);
                    storage.Add(s);
                }
            }
            facade.currentUser.temporaryBuildings = null;

            // Both flags are raised before either coroutine starts, so CreateBuilding cannot see a
            // stale m_waitRequest.
            m_waitCalc = true;
            m_waitRequest = true;
            StartCoroutine(RequestLayout());
            StartCoroutine(CreateBuilding(added, buildings, storage, confirm));
        }

        /// <summary>
        /// Consumes the first entry b matches, so repeated calls with one list give buildings of
        /// the same kind distinct entries. b must have an entry; First throws otherwise.
        /// </summary>
        public bool IsPlacable(BuildingModel b, List<BuildingSaveDataModel> tempdata)
        {
            var s = tempdata.First(ss => ss.Hit(b));
            tempdata.Remove(s);
            var shape = b.GetShape(s.rotate);
            var area = new RectArea(s.x, s.y, (int)shape.x, (int)shape.y);
            return facade.IsPlacable(area, new List<IBuildingModel>() { b }).succeeded;
        }

        /// <summary>
        /// Switches to EditSaveDataState, set up with the chosen preset.
        /// </summary>
        void Edit(EditSaveDataModel data)
        {
            this.Enter<EditSaveDataState>(state => state.Setup(data));
        }

        /// <summary>
        /// 戻る／閉じる
        /// </summary>
        public override void OnBack()
        {
            Close();
        }

        /// <summary>
        /// Shared by the back action and the view's close request: hides the panel and returns to
        /// InGameState.
        /// </summary>
        void Close()
        {
            m_panel.Hide();
            this.Enter<InGameState>();
        }


        /// <summary>
        /// Holds every building the user owned when the preset began to be applied, before DetachedBuildings
        /// detaches them.
        /// </summary>
        class OwnedSnapshot : CollectionManager<BuildingModel>
        {
            public OwnedSnapshot(UserModel user)
            {
                foreach (var b in user.buildings.Own(user).ToList())
                {
                    Add(b);
                }
            }
        }

        class DetachedBuildings : CollectionManager<BuildingModel>
        {
            UserModel m_user;
            public DetachedBuildings(UserModel user)
            {
                m_user = user;
                // m_elements is the detached list; Restore takes buildings out of it so RemoveAll
                // does not delete them.
                m_elements = m_user.buildings.Own(m_user).ToList();
                foreach (var m in m_elements)
                {
                    m_user.buildings.RemoveWeak(m);
                    m_user.buildings.Unmanage(m);
                }
            }

            /// <summary>
            /// Re-registers b with the user and drops it from the detached list.
            /// </summary>
            public void Restore(BuildingModel b)
            {
                m_user.buildings.AddWeak(b);
                m_user.buildings.Manage(b);
                m_elements.Remove(b);
            }

            public void RemoveAll()
            {
                // Each building still detached gets a DELETE event, then the list is emptied.
                foreach (var m in m_elements.ToList())
                {
                    m_user.buildings.Emit(President.Models.Buildings.EventType.DELETE, m, null);
                }
                m_elements.Clear();
            }
        }

        /// <summary>
        /// The building with those its promotion combines: a promoting building with its
        /// materials, a material with its base and the base's other materials, any other alone.
        /// </summary>
        List<BuildingModel> GetCombinedBuildings(BuildingModel b, List<BuildingModel> buildings)
        {
            // For a base A whose materials have hashes h1 and h2, calling with a building of hash
            // h1 finds A and returns A plus every listed building with hash h1 or h2.
            var basePromotion = buildings.FirstOrDefault(x => x.toBePromoted && (x == b || x.promotion.materials.Any(m => m.hash == b.hash)));
            if (basePromotion == null)
            {
                return new List<BuildingModel> { b };
            }
            var hashes = basePromotion.promotion.materials.Select(m => m.hash).ToList();
            return buildings.Where(x => x == basePromotion || hashes.Contains(x.hash)).ToList();
        }

        /// <summary>
        /// A promoting building keeps its promotion only if the layout moves it and all its
        /// materials alike: each has an entry, with the same offsets and turn as now. Entries
        /// matched are taken out of tempdata, as IsPlacable does.
        /// </summary>
        bool IsValidPromotion(BuildingModel b, List<BuildingSaveDataModel> tempdata, IEnumerable<BuildingModel> owned)
        {
            if (!b.toBePromoted)
            {
                return true;
            }
            var group = GetCombinedBuildings(b, owned.ToList());
            var entry = tempdata.FirstOrDefault(s => s.Hit(b));
            // The base needs an entry whose rotation matches its current one.
            if (entry == null || entry.rotate != b.rotation)
            {
                return false;
            }
            // The group includes b, so its own entry is checked at offset zero and consumed too.
            // E.g. b at (10,10) with a material at (12,10): if b's entry is (20,5), the material's
            // must be (22,5).
            foreach (var m in group)
            {
                var s = tempdata.FirstOrDefault(ss => ss.Hit(m));
                if (s == null || s.x - entry.x != m.x - b.x || s.y - entry.y != m.y - b.y || s.rotate != m.rotation)
                {
                    return false;
                }
                tempdata.Remove(s);
            }
            return true;
        }

        /// <summary>
        /// Sends the applied layout: LayoutStart with the building count, then the buildings in
        /// batches of the answer's sendCount, delayTime seconds apart.
        /// </summary>
        IEnumerator RequestLayout()
        {
            // Built when the coroutine starts, right after ApplyExecute has registered the final
            // set of buildings.
            var list = currentUser.buildings.Own(currentUser).Select(b => new LayoutBuildingModel(b)).ToList();
            LayoutStartModel start = null;
            yield return Singleton<HttpManager>.Instance.LayoutStart(list.Count, m => start = m);
            // Without a LayoutStart answer nothing is sent, but the flag below is still cleared so
            // CreateBuilding does not wait forever.
            if (start != null)
            {
                // At least one per batch so the loop advances; e.g. 25 buildings with sendCount 10
                // go as 10, 10 and 5.
                var count = Math.Max(1, start.sendCount);
                for (int i = 0; i < list.Count; i += count)
                {
                    yield return Singleton<HttpManager>.Instance.LayoutUpdate(list.Skip(i).Take(count).ToList(), currentUser.population.currentPeople, m => { });
                    if (start.delayTime > 0)
                    {
                        yield return new WaitForSeconds(start.delayTime);
                    }
                }
            }
            m_waitRequest = false;
        }

        /// <summary>
        /// Draws the applied layout: the buildings taken from the pool get their views (the moved
        /// ones follow their own Modify). Once the layout is also sent, the panel and the
        /// user are unlocked; if some buildings could not follow the layout, the player is told.
        /// </summary>
        IEnumerator CreateBuilding(List<BuildingModel> added, List<BuildingModel> moved, List<BuildingModel> storage, bool confirm)
        {
            // One view is created per frame.
            foreach (var model in added)
            {
                facade.AddBuilding(facade.CreateBuilding(model, BuildingConfig.GetNormal(model)));
                yield return null;
            }
            currentUser.buildings.UpdateResources();
            gameUI.ResetPopulation();
            gameUI.SingleStorageButton.Reset();
            m_waitCalc = false;

            // Unlocking waits for the layout upload, so the player cannot act before the server
            // has the new layout.
            while (m_waitRequest)
            {
                yield return null;
            }

            facade.currentUser.Unlock();
            m_panel.Unlock();
            if (confirm)
            {
                gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.EDIT_ERROR_CONSTRUCT), () => { });
            }
        }
    }
}
