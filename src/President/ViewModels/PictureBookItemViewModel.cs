/*
 * Wraps one picture-book item model for a grid cell, deriving the opened, new and medal flags and
 * the 3D model placement from the model's counts and offsets. Each read goes straight to the
 * wrapped model, so the flags follow its current counts. AdvertiseNewItem is the only state
 * change.
 */
namespace President.ViewModels
{
    using UnityEngine;
    using President.Models;

    public class PictureBookItemViewModel : ViewModel
    {
        private readonly PictureBookItemModel m_item;
        private bool m_animationTrigger;

        public PictureBookItemViewModel(PictureBookItemModel item, ViewModel parent = null) : base(parent)
        {
            m_item = item;
        }

        public PictureBookItemModel item { get { return m_item; } }

        public string name { get { return m_item.name; } }
        public int number { get { return m_item.number; } }
        public SpriteRepresentation icon { get { return SpriteRepresentation.Item(m_item.imageName); } }
        public SpriteRepresentation background { get { return SpriteRepresentation.Common(m_item.backgroundName); } }
        /// <summary>
        /// Holding at least one of the item, or having any released reward, counts as opened. So a
        /// released medal keeps the cell opened even at amount 0.
        /// </summary>
        public bool isOpened { get { return m_item.amount > 0 || m_item.releasedRewardCount > 0; } }
        public bool hasUnopenedReward { get { return m_item.hasUnopenedReward; } }
        /// <summary>
        /// New means opened but no reward received yet.
        /// </summary>
        public bool isNew { get { return isOpened && m_item.receivedRewardCount == 0; } }
        /// <summary>
        /// Medals follow releasedRewardCount: 1 bronze, 2 bronze and silver, 3 or more all three.
        /// </summary>
        public bool hasBronzeMedal { get { return m_item.releasedRewardCount >= 1; } }
        public bool hasSilverMedal { get { return m_item.releasedRewardCount >= 2; } }
        public bool hasGoldMedal { get { return m_item.releasedRewardCount >= 3; } }
        public bool hasMob { get { return m_item.mobDef != null; } }
        public string character { get { return m_item.modelName; } }
        public Vector3 scale { get { return new Vector3(m_item.modelScale, m_item.modelScale, m_item.modelScale); } }
        /// <summary>
        /// The X offset is negated here, while the detail window uses it as is.
        /// </summary>
        public Vector3 position { get { return new Vector3(-m_item.modelOffsetX, m_item.modelOffsetY, 0); } }
        public string animation { get { return "walk"; } }
        public SpriteRepresentation lockIcon { get { return SpriteRepresentation.Item("CB_UI_Icon_Product014_A_001"); } }
        public bool animationTrigger { get { return m_animationTrigger; } }

        /// <summary>
        /// Flips the trigger instead of setting it, so every call changes the bound value and the
        /// view can replay the animation each time.
        /// </summary>
        public void AdvertiseNewItem()
        {
            m_animationTrigger = !m_animationTrigger;
            SetDirty();
        }
    }
}
