/*
 * Shows electricity and water line effects on roads and bridges that have a parent. Each effect is
 * taken from the shared pool while the model's matching temporary transmit value holds, and it
 * goes back to the pool when that value stops holding. AcquireOrDiscard is shared by both
 * resources and keeps each field in step with the pool. When it reports true, the caller writes
 * the four corner values into the held effect. Release returns whatever is still held.
 */
using UnityEngine;
using President.Models;
using Ref = President.Models.Users.Ref;

namespace President.Grid
{
    public class ResourceLineController : BuildingHandler
    {
        private ResourceLineEffect m_electricity;
        private ResourceLineEffect m_water;

        public override void OnUpdateBuilding(BuildingModel.Event evt)
        {
            var buildingModel = evt.source as BuildingModel;

            // Only roads and bridges with a parent are updated; other events leave any held
            // effects as they are.
            if (buildingModel != null && (buildingModel.IsRoad() || buildingModel.IsBridge()))
            {
                if (buildingModel.parent != null)
                {
                    UpdateElectricity(buildingModel);
                    UpdateWater(buildingModel);
                }
            }
        }

        /// <summary>
        /// If cond holds, the held effect is reused or acquired from the pool, then reparented and
        /// placed, and true is returned. If it does not hold, the effect is discarded and the field
        /// nulled so a later true acquires a fresh one. The field is passed by ref so both paths
        /// update the caller's member.
        /// </summary>
        private bool AcquireOrDiscard(GridEffects.Type type, ref ResourceLineEffect effect, System.Func<bool> cond)
        {
            if (cond())
            {
                if (!effect)
                {
                    effect = facade.effects.Acquire<ResourceLineEffect>(type);
                }
                effect.transform.parent = this.transform;
                effect.transform.localPosition = Vector3.back; // 画面手前に表示
                return true;
            }
            else
            {
                if (effect)
                {
                    facade.effects.Discard(effect);
                    effect = null;
                }
                return false;
            }
        }

        private void UpdateElectricity(BuildingModel model)
        {
            if (AcquireOrDiscard(GridEffects.Type.ELECTRICITY_LINE_EFFECT, ref m_electricity, () => model.temporaryTransmitElectricity))
            {
                var transmitting = model.temporaryTransmitElectricity;
            // The corners are rewritten on every qualifying update, not only when the effect is
            // first acquired.
            m_electricity.Set(
                   transmitting.UpperLeft,
                   transmitting.UpperRight,
                   transmitting.BottomLeft,
                   transmitting.BottomRight);
            }
        }

        private void UpdateWater(BuildingModel model)
        {
            if (AcquireOrDiscard(GridEffects.Type.WATER_LINE_EFFECT, ref m_water, () => model.temporaryTransmitWater))
            {
                var transmitting = model.temporaryTransmitWater;
            m_water.Set(
                transmitting.UpperLeft,
                transmitting.UpperRight,
                transmitting.BottomLeft,
                transmitting.BottomRight);
            }
        }

        /// <summary>
        /// Both effects go back to the pool. The fields are cleared here.
        /// </summary>
        void OnDestroy()
        {
            if (m_electricity)
            {
                facade.effects.Discard(m_electricity);
                m_electricity = null;
            }
            if (m_water)
            {
                facade.effects.Discard(m_water);
                m_water = null;
            }
        }
        protected override void OnReleaseImpl()
        {
            this.OnDestroy();
        }
    }
}
