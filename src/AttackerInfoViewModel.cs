/*
 * Turns one inventory item holding a specialist attacker into display values for an info entry.
 * The constructor reads the item's definition and the current user's level record for that
 * attacker once. It copies the name, image, damage rate, hp and description into fields, so later
 * level changes are not picked up. Only count can change afterwards. OnClick opens the panel named
 * "AttackerInfoPanel" with this view model as its data.
 */
using President.Models;
using President.Models . Defs;
using President.Views;

namespace President . ViewModels
{
    public class AttackerInfoViewModel : ViewModel
    {
        public Command OnClick;

        private Def<ItemDef>.Ref<SpecialistItemDef> m_def;
        private int m_count;
        private string m_name;
        private SpriteRepresentation m_image;
        /// <summary>
        /// Damage per second, truncated toward zero by the int cast: 100 damage every 3 s gives 33.
        /// </summary>
        private int m_damage;
        private int m_hp;
        private string m_description;

        public AttackerInfoViewModel(ItemModel model)
        {
            // The item's reference is taken to be a specialist item reference; everything below
            // reads through it.
            m_def = (Def<ItemDef>.Ref<SpecialistItemDef>)model.item.Reference;
            m_count = model.count;
            var def = m_def.Value;
            // The stats come from the user's current level of this attacker, not from the
            // definition alone.
            var attacker = Session.current.user.GetAttackerLevel(def.attacker.Reference);
            m_name = def.name;
            m_image = def.attacker.sprite;
            // Damage per second using the exact interval: 90 damage every 2.5 s becomes 90 / 2.5 =
            // 36.
            m_damage = (int)(attacker.attackDamage / attacker.attackInterval.TotalSeconds);
            m_hp = attacker.hp;
            m_description = def.attacker.description;

            OnClick = new Command(ShowInfoPanel);
        }
        public Def<ItemDef>.Ref<SpecialistItemDef> def
        {
            get { return m_def; }
        }

        public SpriteRepresentation icon
        {
            // Read live from the definition on each access, unlike the cached name and image.
            get { return m_def.Value.icon; }
        }
        public int count
        {
            get { return m_count; }
            set
            {
                m_count = value;
                // Marks this view model dirty, so views bound to it refresh after the count
                // changes.
                SetDirty();
            }
        }

        public string name
        {
            get { return m_name; }
        }

        public SpriteRepresentation image
        {
            get { return m_image; }
        }

        public int damage
        {
            get { return m_damage; }
        }
        public int hp
        {
            get { return m_hp; }
        }
        public string description
        {
            get { return m_description; }
        }

        void ShowInfoPanel()
        {
            SingletonBehaviour<PanelManager>.Instance.Show<BasicPanel>("AttackerInfoPanel", this);
        }
    }
}
