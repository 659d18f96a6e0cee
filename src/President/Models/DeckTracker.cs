/*
 * Keeps each of a user's decks in step when a building moves to storage, leaves it, is deleted
 * from it or is used as promotion material. In every case, matching deck entries are swapped or
 * removed. Each method does nothing when the user or its deck list is null. Every change sets the
 * isDirty flag on the app's playerPrefsModel.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using President.Models.Defs;
using UnityEngine;
using Core;

namespace President.Models
{
    public class DeckTracker : ITracker
    {
        private UserModel m_user;

        public DeckTracker()
        {
        }

        public DeckTracker(UserModel user)
        {
            this.m_user = user;
        }

        public void MoveToStorage(BuildingModel building)
        {
            if (!IsReadyForExecute ()) return;
            m_user.decks.ForEach (deck => {
                // A field entry is replaced by one storage copy of the same parameter, so the deck
                // keeps the building while it changes place.
                if (deck.GetCount (new CollectionManager<BuildingModel>.Ref (building)) > 0) {
                    deck.Remove (new CollectionManager<BuildingModel>.Ref (building));
                    deck.Add (building.buildingParam.Reference);
                    RequestFlush ();
                }
            });
        }

        public void RemoveFromStorage(BuildingParameterDef param, BuildingModel building)
        {
            if (!IsReadyForExecute ()) return;
            m_user.decks.ForEach (deck => {
                if (deck.GetCount (param.Reference) > 0) {
                    deck.Remove (param.Reference);
                    // One storage copy is swapped for a field entry pointing at the building just
                    // taken out.
                    deck.Add (new CollectionManager<BuildingModel>.Ref (building));
                    RequestFlush ();
                }
            });
        }

        public void DeleteFromStorage(BuildingParameterDef param, int count)
        {
            if (!IsReadyForExecute ()) return;
            m_user.decks.ForEach (deck => {
                // Removes only the excess copies: a deck holding 3 while storage has 1 left loses
                // 2, and a zero or negative difference removes nothing.
                int notInStorage = deck.GetCount (param.Reference) - m_user.storageBuildings.Count(param);
                for (int i = 0; i < notInStorage; i++) {
                    deck.Remove (param.Reference);
                    RequestFlush ();
                }
            });
        }

        public void Promote(BuildingModel b1, IEnumerable<BuildingModel> materials)
        {
            if (!IsReadyForExecute ()) return;
            m_user.decks.ForEach (deck => {
                // Each material still in the deck as a field entry is removed.
                foreach (var material in materials) {
                    var r = new CollectionManager<BuildingModel>.Ref (material);
                    if (deck.GetCount (r) > 0) {
                        deck.Remove (r);
                        RequestFlush ();
                    }
                }
            });
        }

        private bool IsReadyForExecute()
        {
            return m_user != null && m_user.decks != null;
        }

        private void RequestFlush()
        {
            SingletonBehaviour<App.Main>.Instance.playerPrefsModel.isDirty = true;
        }
    }
}
