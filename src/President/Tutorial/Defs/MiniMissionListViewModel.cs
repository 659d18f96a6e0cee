/*
 * Lists a user's mini missions, copying each one's name and wrapping each of its rewards in a
 * MissionRewardViewModel. Both lists are filled once at construction.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using President.Models.Defs;

namespace President.Tutorial.Defs
{
    class MiniMissionListViewModel : ViewModels.ViewModel
    {
        public MiniMissionListViewModel(Models.UserModel user)
        {
            missions = new List<MiniMissionViewModel>(
                from x in user.miniMissions
                select new MiniMissionViewModel(x)
            );
        }

        public List<MiniMissionViewModel> missions { get; private set; }
    }

    class MiniMissionViewModel : ViewModels.ViewModel
    {

        /// <summary>
        /// Reads name and rewards from model.data, which must be set.
        /// </summary>
        public MiniMissionViewModel(Models.MiniMissionModel model)
        {
            name = model.data.name;
            rewards = new List<ViewModels.MissionRewardViewModel>(
                from x in model.data.rewards
                select new ViewModels.MissionRewardViewModel(x)
            );
        }

        public List<ViewModels.MissionRewardViewModel> rewards { get; private set; }

        public string name { get; private set; }
    }
}
