/*
 * Drives a top-page overview that shows the player's water and power figures and an area overlay
 * chosen by five category commands. Each command first swaps in a fresh data source for its
 * category, regenerates the overlay points from the session's own user and marks the view dirty.
 * It then calls OnSelect. Events raised by that user regenerate the points for the active category
 * and refresh bindings, and Dispose removes that subscription. A ranking view model is built once
 * from all session users.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using President.Views.TopPage;
using President.Models;

namespace President.ViewModels
{
    public class OverlookViewModel : ViewModel
    {
        public Command OnSelectWrapper;
        private UserModel m_user;

        public Command OnBack = () => {};
        public Command OnTrouble = () => {};
        public Command OnPopulation = () => {};
        public Command OnResource = () => {};
        public Command OnSupport = () => {};
        public Command OnPvp = () => {};
        public Action OnSelect = () => {};

        public OverlookViewModel(Session session)
        {
            // The wrapper looks up OnSelect each time it is invoked, so a handler assigned to
            // OnSelect after construction is still called.
            OnSelectWrapper = () => {
                OnSelect();
            };

            m_user = session.self;
            m_user.OnEvent += HandleEvent;

            // Delegates run in the order they were added, so the category switch and regeneration
            // finish before OnSelect fires.
            OnTrouble += Toggle<AreaTrouble>;
            OnTrouble += OnSelectWrapper;

            OnPopulation += Toggle<AreaPopulation>;
            OnPopulation += OnSelectWrapper;

            OnResource += Toggle<AreaResource>;
            OnResource += OnSelectWrapper;

            OnSupport += Toggle<AreaSupport>;
            OnSupport += OnSelectWrapper;

            OnPvp += Toggle<AreaPvp>;
            OnPvp += OnSelectWrapper;

            ranking = new RankingViewModel(session.allUsers);
        }

        public bool isNormal
        {
            // True until the first category command. Only Toggle assigns the data source, and it
            // always assigns a new instance, so this never becomes true again.
            get { return currentDataSource == null; }
        }

        public bool isTrouble
        {
            get { return currentDataSource is AreaTrouble; }
        }

        public bool isPopulation
        {
            get { return currentDataSource is AreaPopulation; }
        }

        public bool isResource
        {
            get { return currentDataSource is AreaResource; }
        }

        public bool isSupport
        {
            get { return currentDataSource is AreaSupport; }
        }

        public bool isPvp
        {
            get { return currentDataSource is AreaPvp; }
        }

        public int water
        {
            get { return m_user.water.total; }
        }

        public int currentWater
        {
            get { return m_user.water.current; }
        }

        public bool waterWarning
        {
            get { return m_user.water.insufficient; }
        }

        public int power
        {
            get { return m_user.electricity.total; }
        }

        public int currentPower
        {
            get { return m_user.electricity.current; }
        }

        public bool powerWarning
        {
            get { return m_user.electricity.insufficient; }
        }

        public bool isMultiPlay
        {
            get { return Session.current.isMulti; }
        }

        IEnumerable<STuple<Vector2, Color>> plottings
        {
            get; set;
        }

        AreaDataSource currentDataSource
        {
            get; set;
        }

        public RankingViewModel ranking
        {
            get; private set;
        }

        void Toggle<DS>()
            where DS : AreaDataSource, new()
        {
            currentDataSource = new DS();
            // Generate returns a lazy iterator, so plottings holds an unevaluated sequence, and
            // each enumeration reads the user's state at that moment.
            plottings = currentDataSource.Generate(m_user);
            SetDirty();
        }

        void HandleEvent(UserModel.Event evt)
        {
            // With no category chosen there are no points to rebuild, but SetDirty still runs so
            // the water and power figures rebind.
            if (currentDataSource != null)
            {
                plottings = currentDataSource.Generate(m_user);
            }
            SetDirty();
        }

        override public void Dispose()
        {
            // Without this, the user's event keeps a reference to this view model and goes on
            // calling HandleEvent after disposal.
            m_user.OnEvent -= HandleEvent;
        }
    }
}
