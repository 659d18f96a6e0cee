/*
 * Shows buildings reserved for storage during PvP as an animated row: PvPSupplyInfoViewModel
 * builds one PvPSupplyInfoBuildingViewModel per displayable reserved building when the user model
 * raises UPDATE_RESERVED_STORAGE, staggers their animation start times, and hides itself once the
 * last building finishes. Each building view model scales in after its start time, then moves, and
 * on completing the move reports back so the user's storage is updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Core;
using President.Models;

namespace President.ViewModels
{
    public class PvPSupplyInfoViewModel : ViewModel
    {
        private UserModel m_user;
        private List<PvPSupplyInfoBuildingViewModel> m_buildings;

        public PvPSupplyInfoViewModel(UserModel user)
        {
            m_user = user;
            m_user.OnEvent += OnUserModelEvent;
            this.message = string.Empty;
        }

        public override void Dispose()
        {
            m_user.OnEvent -= OnUserModelEvent;
        }

        private void OnUserModelEvent(UserModel.Event e)
        {
            if(e.type == UserModel.EventType.UPDATE_RESERVED_STORAGE)
            {
                if(!shouldShow)
                {
                    Debug.LogWarning("Received event + " + m_user.reservedBuildings.Count);
                    // Runs only while nothing is shown, so a second update during an animation is
                    // ignored; if no reserved building is displayable the list is empty,
                    // shouldShow stays false and the message is blank.
                    m_buildings = m_user.reservedBuildings
                               .Where(x => x.displayable)
                               .Select(x => CreateBuildingViewModel(x)).ToList();
                    shouldShow = m_buildings.Count > 0;
                    this.message = shouldShow ? GameString.GetString(Message.Common_msg.PVP_SUPPLY_RESERVED_BUILDINGS_MESSAGE) : string.Empty;
                    SetDirty();
                }
            }
        }

        private PvPSupplyInfoBuildingViewModel CreateBuildingViewModel(ReservedStorageBuildingModel model)
        {
            var vm = new PvPSupplyInfoBuildingViewModel(model);
            vm.OnAddStorage += (reservedBuilding) =>
            {
                m_user.UpdateStorageInPvP(reservedBuilding);

                // Only the last view model in the list closes the panel, clearing the list and
                // message; earlier buildings just update storage.
                if(vm == m_buildings[m_buildings.Count-1])
                {
                    shouldShow = false;
                    this.message = string.Empty;
                    m_buildings.Clear();
                    SetDirty();
                }
            };
            return vm;
        }

        private void OnMessageEnd()
        {
            if(m_buildings == null)
            {
                return;
            }

            // Start times are staggered 300 ms apart from a point 30 ms ahead: with three
            // buildings they start at now+30, now+330 and now+630 ms.
            var startTime = TimeProvider.time.AddMilliseconds(30);
            foreach(var vm in m_buildings)
            {
                vm.SetAnimationStartTime(startTime);
                startTime = startTime.AddMilliseconds(300);
            }
        }

        public bool shouldShow { get; private set; }
        public string message { get; private set; }

        public SpriteRepresentation charaIcon
        {
            get { return SpriteRepresentation.Specialist(Session.current.user.company.secretaryIconName); }
        }

        public IEnumerable<PvPSupplyInfoBuildingViewModel> buildings
        {
            // Null until the first qualifying event builds the list.
            get { return m_buildings; }
        }
    }

    public class PvPSupplyInfoBuildingViewModel : ViewModel
    {
        public Action<ReservedStorageBuildingModel> OnAddStorage;
        private ReservedStorageBuildingModel m_model;
        private DateTime m_animationStartTime;
        private bool m_playScaling;

        public PvPSupplyInfoBuildingViewModel(ReservedStorageBuildingModel model)
        {
            m_model = model;
            // MaxValue keeps playScaling false until SetAnimationStartTime supplies a real time.
            m_animationStartTime = DateTime.MaxValue;
        }

        public void SetAnimationStartTime(DateTime time)
        {
            m_animationStartTime = time;
        }

        public SpriteRepresentation sprite
        {
            get { return m_model.def.building.icon; }
        }

        public bool playScaling
        {
            // Latches: once the start time has passed it stays true even if the start time is
            // later moved.
            get
            {
                if(!m_playScaling && m_animationStartTime <= TimeProvider.time)
                {
                    m_playScaling = true;
                }

                return m_playScaling;
            }
        }

        public bool playMoving { get; private set; }

        /// <summary>
        /// The first call ends the scale phase and starts moving; any later call ends the move and
        /// raises OnAddStorage with this building's model.
        /// </summary>
        private void OnForward()
        {
            if(!playMoving)
            {
                OnScaleAnimationComplete();
            }
            else
            {
                OnMoveAnimationComplete();
            }

        }

        private void OnScaleAnimationComplete()
        {
            playMoving = true;
            SetDirty();
        }

        private void OnMoveAnimationComplete()
        {
            OnAddStorage.SafeInvoke((m_model));
        }
    }
}
