/*
 * Base for in-game states. Its back command first returns the grid facade to normal mode, then
 * returns the game UI to its normal view. It reports whether either step was needed, and the other
 * overrides only call the base.
 */
using President.Grid;
using President.Models;
using President.Networking;
using President.Models.Apis;
using President.ViewModels;
using President.Views;
using UnityEngine;
using Reward = President.Models.Reward;

namespace President.App.MainStates
{
    public abstract class PlayingState : Base
    {
        protected PlayingState()
        {
        }

        protected bool paused { get; private set; }

        public override void Enter()
        {
            base.Enter();
        }

        public override void Leave()
        {
            base.Leave();
        }

        public override void OnBack()
        {
            base.OnBack();
        }

        protected virtual void Update()
        {
        }

        /// <summary>
        /// Returns true when it changed something, so each back press undoes one mode. For example,
        /// when the facade and the UI are both out of normal mode, the first press restores only
        /// the facade.
        /// </summary>
        protected override bool BackPlayingCommand()
        {
            if (!facade.IsNormalMode())
            {
                facade.StartNormal();
                return true;
            }
            else if (!gameUI.IsNormal())
            {
                gameUI.View();
                return true;
            }
            return false;
        }

        private void OnApplicationPause(bool paused)
        {

        }
    }
}
