/*
 * Updates an item icon over a building: it sets the item sprite, and picks the balloon sprite and
 * the particle emission from the building's collect status.
 */
using UnityEngine;

namespace President.Grid
{
    using President.Models;

    public class ItemIconController : MonoBehaviour
    {
        [SerializeField]
        private tk2dSprite itemSprite;
        [SerializeField]
        tk2dSprite itemBalloonSprite;
        [SerializeField]
        ParticleSystem emitter;
        [SerializeField]
        Animator m_animator;

        public Animator anim { get { return m_animator; } }

        public void SetItemIcon(SpriteRepresentation sr)
        {
			President.tk2dSpriteExtensions.SetSprite(itemSprite, sr, false, 0f, true);
        }

        /// <summary>
        /// The balloon sprite name ends in the status's integer value padded to three digits; a
        /// value of 2, for example, gives _002. On NONE the balloon stays unchanged. Particles emit
        /// only on COMPLETE; otherwise emission stops and Clear removes the particles already
        /// shown.
        /// </summary>
        public void SetItemIconBase(BuildingModel.CollectStatus status, bool active)
        {
            if(status != BuildingModel.CollectStatus.NONE)
            {
                string name = string.Format("CB_UI_Icon_ItemBallon_A_{0:D3}", (int)status);
                this.itemBalloonSprite.SetSprite(name);

                if (status == BuildingModel.CollectStatus.COMPLETE)
                {
                    this.emitter.enableEmission = true;
                }
                else
                {
                    this.emitter.enableEmission = false;
                    this.emitter.Clear();
                }
            }
            else
            {
                this.emitter.enableEmission = false;
                this.emitter.Clear();
            }
        }
    }
}
