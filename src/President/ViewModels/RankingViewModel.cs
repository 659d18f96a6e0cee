/*
 * Holds a list of ranking entries sorted by population. The public constructor takes plain users,
 * subscribes to the first user's building events and sorts through Recalculate, which runs again
 * whenever those buildings change. The protected constructor takes ranked users whose rank and
 * people come already set, without subscribing or re-sorting. Dispose removes the event handler
 * and disposes each entry.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
    public class RankingViewModel : ViewModel
    {
        public Command OnInfo = () => { };
        public Command OnNext = () => { };

        Buildings m_buildings = null;

        public RankingViewModel(IEnumerable<UserModel> users)
        {
            hasInfo = true;
            // Only the first user's buildings are watched, so changes to other users' buildings do
            // not trigger a re-sort; an empty sequence leaves m_buildings null.
            var user = users.FirstOrDefault();
            if (user != null)
            {
                m_buildings = user.buildings;
                m_buildings.OnEvent += HandleEvent;
            }

            entries = users.Select(x => new RankingEntryViewModel(x)).ToList();
            Recalculate();
        }

        protected RankingViewModel(IEnumerable<RankedUserModel> users, bool hasInfo = true, bool hasNext = true)
        {
            this.hasInfo = hasInfo;
            entries = users.Select(x =>
            {
                var entry = new RankingEntryViewModel(x);
                return entry.Set(x.rank, x.people);
            }).ToList();
        }

        public bool hasInfo { get; private set; }
        public List<RankingEntryViewModel> entries { get; private set; }

        void Recalculate()
        {
            foreach (var entry in entries)
            {
                // Population is recomputed before sorting so the comparison uses fresh values;
                // this relies on entry.model, which only the plain-user constructor fills.
                entry.model.RecalculatePopulation();
            }
            // Comparing y to x sorts descending; e.g. populations 30, 80, 50 become rank 1 = 80,
            // rank 2 = 50, rank 3 = 30.
            entries.Sort((x, y) => y.model.population.currentPeople.CompareTo(x.model.population.currentPeople));
            for (int i = 0; i < entries.Count; i++)
            {
                var data = entries[i];
                data.people = data.model.population.currentPeople;
                // Ranks follow list position, so equal populations still get distinct consecutive
                // ranks in whatever order the sort leaves them.
                data.rank = i + 1;
                data.SetDirty();
            }
        }

        void HandleEvent(Buildings.Event evt)
        {
            // ビルの増減、移動おこったら最新化する
            Recalculate();
        }

        public override void Dispose()
        {
            if (m_buildings != null)
            {
                m_buildings.OnEvent -= HandleEvent;
            }

            foreach (var item in entries)
            {
                if (item == null) continue;
                item.Dispose();
            }
        }
    }
}
