/*
 * Plays a building's tap sound and its item store sound. A tap on an unfinished building always
 * plays the construction sound. A finished building plays sound only when the grid facade allows
 * SE: the default tap sound while it is promoting, otherwise the sound named in its def.
 * PlayStoreItemSound plays the generated item's sound only when SE is allowed and the item exists.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace President.Grid
{
    public class SoundController : BuildingHandler
    {
        const string defaultTapSoundName = "057_tap_default";

        public override void OnTap()
        {
            PlayTapSound();
        }

        private string GetSoundName()
        {
            return this.building.buildingModel.def.sound;
        }

    public void PlayStoreItemSound(){
            if (!SingletonBehaviour<GridFacade>.Instance.canPlaySE) return;

            var generateItemDef = this.building.buildingModel.GetGenerateItem();
            if (generateItemDef != null)
            {
                Singleton<SoundManager>.Instance.PlaySE(generateItemDef.soundName);
            }
        }

        void PlayTapSound()
        {
            // Unfinished buildings skip the canPlaySE check and play the construction sound
            // regardless.
            if (!this.building.buildingModel.completed)
            {
                Singleton<SoundManager>.Instance.PlaySE("058_tap_building_work");
                return;
            }

            if (SingletonBehaviour<GridFacade>.Instance.canPlaySE)
            {
                if (this.building.buildingModel.isPromoting)
                {
                    Singleton<SoundManager>.Instance.PlaySE(defaultTapSoundName);
                }
                else
                {
                    Singleton<SoundManager>.Instance.PlaySE(GetSoundName());
                }
            }
        }


        protected override void OnReleaseImpl() { }
    }
}
