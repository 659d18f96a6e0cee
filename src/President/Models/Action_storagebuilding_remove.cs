/*
 * Takes one copy of a building level out of storage and places it on the map at a position and
 * rotation. ExecuteImpl builds a BuildingModel with the action's hash, rejects the action if the
 * area is not placeable, and then marks the building completed and adds it. For a user this action
 * may manage, it also removes one copy from storage and may clear the first-time skill boost. In
 * multiplayer, PrepareImpl calls RemoveTemporary for one copy and FinishImpl calls Restore for one
 * copy under the same condition. The Restore extension builds and executes this action.
 */
using System;
using UnityEngine;
using Core;
using President.Models;
using President.Models.Defs;

namespace President.Models
{
    [MultiPlayAction(false)]
    [PresidentAction(ActionType.StorageBuilding_remove)]
    public class StorageBuildingRemoveAction : ModelGeneratingAction<BuildingModel>
    {
        [SerializableField("buildingId")]
        Def<BuildingDef>.Ref m_building;

        [SerializableField("level")]
        int m_level;

        [SerializableField("x")]
        int x;

        [SerializableField("y")]
        int y;

        [SerializableField("rotation")]
        bool rotate;

        // for Server (from json)
        public StorageBuildingRemoveAction()
        { 
        }

        public StorageBuildingRemoveAction(Def<BuildingParameterDef>.Ref building, int x, int y, bool rotate)
        {
            // The parameter reference is split into a building reference and a level number for
            // serialization.
            m_building = building.Value.building.Reference;
            m_level = building.Value.level;
            this.x = x;
            this.y = y;
            this.rotate = rotate;
        }

        /// <summary>
        /// Resolves the parameter from the building and level on each access.
        /// </summary>
        BuildingParameterDef building
        {
            get
            {
                return BuildingParameterDef.Get(m_building.Value, m_level);
            }
        }

        public override bool PrepareImpl(UserModel user)
        {
            if (Session.current.isMulti && IsManageable(user))
            { 
                user.storageBuildings.RemoveTemporary(building, 1);
            }
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var model = new BuildingModel(building, x, y, rotate, hash, user, 0);
            // The area comes from the model's geometry at (x, y) with the stored rotation. On
            // rejection the method returns before anything is added to the map or taken from
            // storage.
            if (!user.buildings.IsPlacable(BuildingGeometryExtensions.GetArea(model, new Vector2(x, y), rotate), model))
            {
                // place failed.
                // e.g. when multiplay, placing action can fail even though place-checking on certain client judged success.
                return false;
            }
            model.completed = true;
            // Both timestamps start at the current time.
            model.activeSkillInvokeAt = model.collectedAt = TimeProvider.time;
            user.buildings.Add(model);
            if (IsManageable(user))
            {
                user.storageBuildings.Remove(building, 1);
                // Only when VersionContext reports compatibility with 108 and this parameter id is
                // listed. Setting activeSkillInvokeAt to DateTime.MinValue and removing the id
                // from the list ties the boost to this one placement.
                if (VersionContext.IsCompatibleWith(108) && user.firstTimeSkillBoostBuildingParams.Contains(model.buildingParam.id))
                {
                    // skill boosting
                    model.activeSkillInvokeAt = DateTime.MinValue;
                    user.firstTimeSkillBoostBuildingParams.Remove(model.buildingParam.id);
                }
            }

            this.ManipulateDeck(() =>
            {
                foreach (var tracker in currentSession.trackers)
                {
                    // Every tracker is told which stored parameter became which placed model.
                    tracker.RemoveFromStorage(building, model);
                }
            });

            return true;
        }

        public override bool FinishImpl(UserModel user)
        {
            // Runs in the same case as the RemoveTemporary call in PrepareImpl, so the two calls
            // pair up.
            if (Session.current.isMulti && IsManageable(user))
            { 
                user.storageBuildings.Restore(building, 1);
            }
            currentSession.SetDirty();
            return base.FinishImpl(user);
        }
    }
}

namespace Core
{
    internal static class StorageBuildingRemoveExtensions
    {
        public static StorageBuildingRemoveAction Restore(this IHasUserExecutor user, BuildingParameterDef building, int x, int y, bool rotate)
        {
            var action = new StorageBuildingRemoveAction(building.Reference, x, y, rotate);
            return user.Execute(action);
        }
    }
}
