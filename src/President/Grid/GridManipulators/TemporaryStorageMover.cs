/*
 * Finishes placing a building taken from temporary storage. It shows smoke and plays a sound,
 * takes one item of the model's reference at the truncated position and rotation, and adds it to
 * the user's buildings. Cancelling returns to normal mode.
 */
using UnityEngine;

using Core;
using President.Models;

namespace President.Grid.GridManipulators
{
    /// <summary>
    /// 一時保管倉庫の配置処理。
    /// BuildingStorageMoverをベースに一時保管倉庫用に調整。
    /// </summary>
    
	public class TemporaryStorageMover : BuildingStorageMover
    {
        protected override void BuildStart()
        {
            Singleton<SmokeEffectController>.Current.Show(m_temporaryBuilding.transform, BuildingGeometryExtensions.GetRotatedShape(m_model), false);

            Singleton<SoundManager>.Instance.PlaySE("052_e_build_down", -1.0f, 0.0f, false);

            var user = facade.currentUser;
            var building = user.temporaryBuildings.Take(m_model.paramDef.Reference, (int)m_model.pos.x, (int)m_model.pos.y, m_model.rotation, user);
            user.buildings.Add(building);

            // Placement continues only if the definition allows continuous placement and storage
            // still holds at least one item of this reference. Otherwise normal mode resumes.
            if(!m_model.def.canPlaceContinuously || user.temporaryBuildings.GetCount(m_model.paramDef.Reference) <= 0) {
                facade.StartNormal();
            } else {
                // 引き続き配置
                ChooseNext();
                ShowUI();
                HideAllBuildings();
                RequestUpdateState();
            }
        }

        protected override void __OnCancel()
        {
            facade.StartNormal();
        }
    }
}
