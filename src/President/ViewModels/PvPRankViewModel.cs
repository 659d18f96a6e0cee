/*
 * Keeps a people count for a player or team in step with UPDATE_PEOPLE events: in team mode it
 * subscribes to every team member, otherwise only to the given user, and Dispose removes the same
 * handlers. Each update waits in a coroutine on the grid facade until the population visualization
 * is idle, then recomputes the count from the given user and marks the view model dirty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Grid;
using President.Models;
using System.Collections;

namespace President.ViewModels
{
    public class PvPRankViewModel : ViewModel
    {
        public PvPRankViewModel(UserModel userModel, bool isPlayer, bool isTeam)
        {
            m_isPlayer = isPlayer;
            m_user = userModel;
            m_isTeam = isTeam;
            if(isTeam)
            {
                // Each member is resolved against the current session and stored so Dispose can
                // unsubscribe from the same objects.
                foreach(var u in userModel.GetTeam().users.Select(x => x.GetValue(Session.current)))
                {
                    u.OnEvent += OnUserEvent;
                    m_users.Add(u);
                }
            }
            else
            {
                m_user.OnEvent += OnUserEvent;
            }

            this.people = TeamModel.GetCurrentPeople(m_user);
        }

        private void OnUserEvent(UserModel.Event e)
        {
            if(e.type == UserModel.EventType.UPDATE_PEOPLE)
            {
                GridFacade.Instance.StartCoroutine(UpdatePeople());
            }
        }

        /// <summary>
        /// The count is recomputed only once the visualization reports idle, so it changes after
        /// any running population animation has finished.
        /// </summary>
        private IEnumerator UpdatePeople()
        {
            yield return 2;
            yield return UnityUtils.WaitUntil(GridFacade.Instance, () => PopulationVisualizationController.Instance.IsIdle());
            people = TeamModel.GetCurrentPeople(m_user);
            SetDirty();
        }

        public override void Dispose()
        {
            if(m_isTeam)
            {
                foreach(var m_user in m_users)
                {
                    m_user.OnEvent -= OnUserEvent;
                }
            }
            else
            {
                m_user.OnEvent -= OnUserEvent;
            }
        }

        private int m_prevPeople;
        private int m_prevPeopleOffset;
        private bool m_changed;
        private bool m_isPlayer;
        private UserModel m_user;
        private List<UserModel> m_users = new List<UserModel>();
        private bool m_isTeam;

        public int people { get; private set; }
    }
}
