/*
 * Specializes the mob balloon for messages tied to a mission: the balloon kind comes from the
 * mission definition, and a mission that is ready to finish shows the clear balloon. Opening zooms
 * the camera in on the mob before the detail appears, and closing restores the zoom and removes
 * the mob.
 */
using UnityEngine;
using President.Tweening;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace President.ViewModels
{
    public class MobMissionMessageViewModel : MobMessageViewModel
    {
        public MobMissionMessageViewModel(MobMissionMessageModel model, Mob mob)
            : base(model, mob)
        {
            m_model = model;
            m_mob = mob;
            // Read once, so the clear balloon reflects the mission's state when this view model
            // was built.
            m_cleared = model.mission.isReadyForFinish;
        }
        
        /// <summary>
        /// Typed reference to the same model passed to the base, kept here so mission fields can be
        /// read.
        /// </summary>
        MobMissionMessageModel m_model;
        Mob m_mob;
        float m_zoom;
        bool m_cleared;

        public MobMissionMessageModel missionMessage
        {
            get { return this.m_model; }
        }

        protected override BalloonType balloonType
        {
            get
            {
                // Positive and any other type that is not travel, hunt or negative falls through
                // to MISSION_POSITIVE.
                if (m_cleared) return BalloonType.CLEAR;
                else if (m_model.mission.def.balloonType == FeelingType.TRAVEL) return BalloonType.TRAVEL;
                else if (m_model.mission.def.balloonType == FeelingType.HUNT) return BalloonType.HUNT;
                else if (m_model.mission.def.balloonType == FeelingType.NEGATIVE) return BalloonType.MISSION_NEGATIVE;
                else return BalloonType.MISSION_POSITIVE;
            }
        }

        public override void OnBalloon()
        {
            if (!GridFacade.Instance.features[FeatureType.COLLECT_MOB]) return;

            MobController.Instance.Emit(m_mob.GetComponent<Mob>(), MobController.MobEvent.Type.OPEN_BALLOON);
			var grid = GridCamera.Instance;
			// The current zoom is saved so OnClose can return to it.
			m_zoom = grid.zoomValue;
			Vector3 pos = m_mob.charactor.transform.position;
			grid.MoveTo (pos, 0.5f, Methods.linear);
			grid.ZoomTo (grid.PinchMin, 0.5f, Methods.linear);
			// The detail opens after the same 0.5 seconds the camera move and zoom take.
			UnityUtils.InvokeAfterSeconds(m_mob, 0.5f, OpenDetail);
        }

        public override void OnClose()
        {
            // Captured before base.OnClose, because that call clears m_showDetail.
            bool is_zoom = false;
            if (m_showDetail == true)
            {
				var grid = GridCamera.Instance;
				grid.ZoomTo(m_zoom, 0.5f, Methods.linear);
                is_zoom = true;
            }
            
            base.OnClose();

            if (is_zoom)
            {
                MobController.Instance.RemoveMob(m_mob, false);
            }
        }
    }
}
