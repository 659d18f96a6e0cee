/*
 * Shows a building's coin collection state. A NONE status stops and clears the particles and
 * leaves the sprite as it is; any other status picks a sprite named from the status number, and
 * only COMPLETE keeps particles emitting. The animator is exposed read-only through anim.
 */
using President.Models;
using UnityEngine;


namespace President.Grid
{
    public class CoinIconController : MonoBehaviour
    {
        [
            SerializeField
        ]
        private tk2dSprite coinSprite;

        [
            SerializeField
        ]
        private ParticleSystem emitter;
        
        [SerializeField] 
        private Animator m_animator;

        public Animator anim 
        { 
            get { return m_animator; } 
        }

        
        public void SetCoinIcon( BuildingModel.CollectStatus status, bool active )
        {
            if (status == BuildingModel.CollectStatus.NONE)
            {
                this.emitter.enableEmission = false;
                this.emitter.Clear();
            }
            else
            {
                // Status number padded to three digits, so a status of value 2 selects the name
                // ending in 002.
                string spriteName = string.Format("CB_UI_Icon_Coin03_A_{0:D3}", (int)status );
                this.coinSprite.SetSprite( spriteName );

                if ( status == BuildingModel.CollectStatus.COMPLETE )
                { 
                    this.emitter.enableEmission = true;
                }
                else
                {
                    this.emitter.enableEmission = false;
                    this.emitter.Clear();
                }
            }
        }
    }
}
