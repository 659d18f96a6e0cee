/*
 * Builds a LockedBuildingModel from a building parameter that is already completed, with its
 * collection and skill times set to the current TimeProvider time. The storage variant takes its
 * parameter from a storage model and gets a fresh hash with version 0. The field variant reuses an
 * existing model's hash and version, so the created model keeps that model's identity.
 */
using UnityEngine;

using President.Models.Defs;

namespace President.Models.Managers
{
    abstract class TemporaryBuilding
    {
        public abstract BuildingParameterDef param { get; }

        protected TemporaryBuilding() { }

        /// <summary>
        /// The base version generates a new hash and uses version 0.
        /// </summary>
        public virtual BuildingModel CreateBuildingModel(int x, int y, bool rotate, UserModel user)
        {
            var hash = ModelBase.GenerateHash();
            var model = new LockedBuildingModel(param, x, y, rotate, hash, user, 0);
            model.completed = true;
            // Both timestamps are set to the creation time, so any time measured from them starts
            // at the moment of creation.
            model.collectedAt = TimeProvider.time;
            model.activeSkillInvokeAt = TimeProvider.time;

            return model;
        }
    }

    class TemporaryStorageBuilding : TemporaryBuilding
    {
        private StorageBuildingModel m_model;

        public TemporaryStorageBuilding(StorageBuildingModel model)
        {
            m_model = model;
        }

        public override BuildingParameterDef param { get { return m_model.building; } }
    }

    class TemporaryFieldBuilding : TemporaryBuilding
    {
        private BuildingModel m_model;

        public TemporaryFieldBuilding(BuildingModel model)
        {
            m_model = model;
        }

        public override BuildingParameterDef param { get { return m_model.buildingParam; } }

        public string hash { get { return m_model.hash; } }

        /// <summary>
        /// Unlike the base, this passes the wrapped model's hash and version instead of new values.
        /// </summary>
        public override BuildingModel CreateBuildingModel(int x, int y, bool rotate, UserModel user)
        {
            var model = new LockedBuildingModel(param, x, y, rotate, hash, user, m_model.version);
            model.completed = true;
            model.collectedAt = TimeProvider.time;
            model.activeSkillInvokeAt = TimeProvider.time;

            return model;
        }
    }
}
