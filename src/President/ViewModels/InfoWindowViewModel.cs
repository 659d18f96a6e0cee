/*
 * Builds the data shown in a building information window. InfoWindowViewModel reads a BuildingDef
 * either from a building-parameter source or from a user's BuildingModel, and wraps each passive
 * skill in a child view model. It uses SkillDefViewModel when only the definition is known, and
 * SkillModelViewModel when unlock state can be checked against a user. It also derives display
 * values such as the grid sprite name, effect-range text, level text and specialist data.
 * AttackerViewModel copies one item's stats at the current user's level for a list entry and opens
 * an info panel on click.
 */
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

using President.Models;
using President.Models.Defs;
using President.Models.Skills;
using President.Views;

namespace President.ViewModels
{
    /// <summary>
    /// Skill entry tied to a user and a building, so isUnlocked and available are evaluated through
    /// the skill on every read.
    /// </summary>
    public class SkillModelViewModel : ViewModel
    {
        BuildingModel m_model;
        BuildingPassiveSkill m_skill;
        UserModel m_user;
        bool m_isSecret;

        public SkillModelViewModel(UserModel user, BuildingModel model, BuildingPassiveSkill skill, bool isSecret)
        {
            m_user = user;
            m_skill = skill;
            m_model = model;
            m_isSecret = isSecret;
        }

        public string description
        {
            get
            {
                return m_skill.GetSkillDescription();
            }
        }

        public bool isUnlocked
        {
            get
            {
                return m_skill.IsUnlocked(m_user, m_model);
            }
        }

        public bool available
        {
            get
            {
                return m_skill.IsAvailable(m_user, m_model);
            }
        }

        public string unlockLevel
        {
            get
            {
                // Fills the skill's level into the localized unlock-level format string.
                return string.Format(GameString.GetString(Message.Common_msg.BUILDING_INFO_UNLOCKLEVEL), m_skill.level);
            }
        }

        public string unlockDescription
        {
            get
            {
                return m_skill.condition.GetDescription();
            }
        }


        public SpriteRepresentation passiveSkillImage
        {
            get
            {
                // Looks up the icon sprite by the name from passiveSkillIconName; an unmatched
                // skill type passes an empty name.
                return SpriteRepresentation.PassiveSkillIcon(passiveSkillIconName);
            }
        }

        public string passiveSkillIconName
        {
            get
            {
                // Icons are chosen by effect family and direction: people count, coin collection
                // speed (time icons) and coin capacity, each up or down. Any other skill type
                // yields an empty name.
                switch (m_skill.descDef.identifier)
                {
                    case PassiveSkillType.SEND_PEOPLE_UP:
                    case PassiveSkillType.SEND_PEOPLE_PERSENT_UP:
                    case PassiveSkillType.IMPACTAREA_PEOPLE_COUNT_UP:
                        return "CB_UI_Icon_PeopleUP01_A_001";
                    case PassiveSkillType.SEND_PEOPLE_DOWN:
                    case PassiveSkillType.SEND_PEOPLE_PERSENT_DOWN:
                    case PassiveSkillType.IMPACTAREA_PEOPLE_COUNT_DOWN:
                        return "CB_UI_Icon_PeopleDown01_A_001";

                    case PassiveSkillType.COLLECT_COIN_SPEED_UP:
                    case PassiveSkillType.COLLECT_COIN_SPEED_PERSENT_UP:
                        return "CB_UI_Icon_TimeUP01_A_001";
                    case PassiveSkillType.COLLECT_COIN_SPEED_DOWN:
                    case PassiveSkillType.COLLECT_COIN_SPEED_PERSENT_DOWN:
                        return "CB_UI_Icon_TimeDown01_A_001";


                    case PassiveSkillType.AREA_COLLECT_COIN_CAPACITY_UP:
                    case PassiveSkillType.AREA_COLLECT_COIN_CAPACITY_PERCENT_UP:
                    case PassiveSkillType.COLLECT_COIN_CAPACITY_UP:
                    case PassiveSkillType.COLLECT_COIN_CAPACITY_PERSENT_UP:
                        return "CB_UI_Icon_CoinUP01_A_001";

                    case PassiveSkillType.AREA_COLLECT_COIN_CAPACITY_DOWN:
                    case PassiveSkillType.AREA_COLLECT_COIN_CAPACITY_PERCENT_DOWN:
                    case PassiveSkillType.COLLECT_COIN_CAPACITY_DOWN:
                    case PassiveSkillType.COLLECT_COIN_CAPACITY_PERSENT_DOWN:
                        return "CB_UI_Icon_CoinDown01_A_001";
                    default:
                        return string.Empty;
                }
            }
        }
    }
    /// <summary>
    /// Exposes a field type definition's name and icon for the list of placeable fields.
    /// </summary>
    public class FieldTypeViewModel : ViewModel
    {
        FieldTypeDef m_def;
        public FieldTypeViewModel(FieldTypeDef def)
        {
            m_def = def;
        }

        public string name{
            get { return m_def.name; }
        }

        public SpriteRepresentation icon{
            get { return m_def.icon; }
        }
    }

    /// <summary>
    /// Definition-only skill entry with no user or building, so isUnlocked and available are always
    /// false; its icon mapping matches SkillModelViewModel.
    /// </summary>
    public class SkillDefViewModel : ViewModel
    {
        BuildingPassiveSkill m_skill;
        bool m_isSecret;

        public SkillDefViewModel(BuildingPassiveSkill skill, bool isSecret = true)
        {
            m_skill = skill;
            m_isSecret = isSecret;
        }

        public string description
        {
            get
            {
                return m_skill.GetSkillDescription();
            }
        }

        public bool isUnlocked
        {
            get
            {
                return false;
            }
        }

        public bool available
        {
            get
            {
                return false;
            }
        }

        public string unlockLevel
        {
            get
            {
                return string.Format(GameString.GetString(Message.Common_msg.BUILDING_INFO_UNLOCKLEVEL), m_skill.level);
            }
        }

        public string unlockDescription
        {
            get
            {
                return m_skill.condition.GetDescription();
            }
        }


        public SpriteRepresentation passiveSkillImage
        {
            get
            {
                return SpriteRepresentation.PassiveSkillIcon(passiveSkillIconName);
            }
        }

        public string passiveSkillIconName
        {
            get
            {
                switch (m_skill.descDef.identifier)
                {
                    case PassiveSkillType.SEND_PEOPLE_UP:
                    case PassiveSkillType.SEND_PEOPLE_PERSENT_UP:
                    case PassiveSkillType.IMPACTAREA_PEOPLE_COUNT_UP:
                        return "CB_UI_Icon_PeopleUP01_A_001";
                    case PassiveSkillType.SEND_PEOPLE_DOWN:
                    case PassiveSkillType.SEND_PEOPLE_PERSENT_DOWN:
                    case PassiveSkillType.IMPACTAREA_PEOPLE_COUNT_DOWN:
                        return "CB_UI_Icon_PeopleDown01_A_001";

                    case PassiveSkillType.COLLECT_COIN_SPEED_UP:
                    case PassiveSkillType.COLLECT_COIN_SPEED_PERSENT_UP:
                        return "CB_UI_Icon_TimeUP01_A_001";
                    case PassiveSkillType.COLLECT_COIN_SPEED_DOWN:
                    case PassiveSkillType.COLLECT_COIN_SPEED_PERSENT_DOWN:
                        return "CB_UI_Icon_TimeDown01_A_001";


                    case PassiveSkillType.AREA_COLLECT_COIN_CAPACITY_UP:
                    case PassiveSkillType.AREA_COLLECT_COIN_CAPACITY_PERCENT_UP:
                    case PassiveSkillType.COLLECT_COIN_CAPACITY_UP:
                    case PassiveSkillType.COLLECT_COIN_CAPACITY_PERSENT_UP:
                        return "CB_UI_Icon_CoinUP01_A_001";

                    case PassiveSkillType.AREA_COLLECT_COIN_CAPACITY_DOWN:
                    case PassiveSkillType.AREA_COLLECT_COIN_CAPACITY_PERCENT_DOWN:
                    case PassiveSkillType.COLLECT_COIN_CAPACITY_DOWN:
                    case PassiveSkillType.COLLECT_COIN_CAPACITY_PERSENT_DOWN:
                        return "CB_UI_Icon_CoinDown01_A_001";
                    default:
                        return string.Empty;
                }
            }
        }
    }

    public class InfoWindowViewModel : ViewModel
    {
        IHasBuildingParameter m_model;
        BuildingDef m_def;



        /// <summary>
        /// The 5 is only the initial capacity; the list grows for buildings with more passive
        /// skills.
        /// </summary>
        List<ViewModel> m_skills = new List<ViewModel>(5);

        public InfoWindowViewModel(IHasBuildingParameter model)
        {
            m_model = model;
            m_def = model.buildingParam.building;

            bool isSecret = false;
            // Without a user, the first skill is passed as not secret and every later one as
            // secret.
            foreach (BuildingPassiveSkill skill in m_def.passiveSkills)
			{
                m_skills.Add(new SkillDefViewModel(skill, isSecret));
                isSecret = true;
            }
        }

        /// <summary>
        /// Delegates to the BuildingModel constructor, using the grid building's model.
        /// </summary>
        public InfoWindowViewModel(UserModel user, Grid.Building building)
            : this(user, building.buildingModel)
        {
       
        }

		/// <summary>
		/// ビルの詳細を設定する。
		/// </summary>
        public InfoWindowViewModel(UserModel user, BuildingModel model)
        {
            m_model = model;
            m_def = model.def;

            bool isSecret = false;
            foreach (BuildingPassiveSkill skill in m_def.passiveSkills)
            {
                var vm = new SkillModelViewModel(user, model, skill, isSecret);
                m_skills.Add(vm);
                // Each skill's secrecy follows the previous skill's lock state, and the first
                // skill is never secret. Example: with A unlocked, B locked and then C, A and B
                // are not secret while C is.
                isSecret = !vm.isUnlocked;
            }
        }

        /// <summary>
        /// Indexed by the building's footprint area, shape.x times shape.y; entries named __INVALID
        /// fill areas that have no grid sign.
        /// </summary>
        static string[] s_gridSprites = new string[]{
            "__INVALID",//0
            "CB_UI_Sign_Grid01_A_001",//1
            "CB_UI_Sign_Grid02_A_001",//2
            "__INVALID",//3
            "CB_UI_Sign_Grid03_A_001",//4
            "__INVALID",//5
            "CB_UI_Sign_Grid04_A_001",//6
            "__INVALID",//7
            "CB_UI_Sign_Grid08_A_001",//8
            "CB_UI_Sign_Grid05_A_001",//9
            "__INVALID",//10
            "__INVALID",//11
            "CB_UI_Sign_Grid06_A_001",//12
            "__INVALID",//13
            "__INVALID",//14
            "__INVALID",//15
            "CB_UI_Sign_Grid07_A_001",//16
        };

        public List<ViewModel> skill
        {
            get
            {
                return m_skills;
            }
        }

        /// <summary>
        /// Builds a new list on every read; when placableFieldType.IsNullOrEmpty() holds, the
        /// result is an empty list rather than null.
        /// </summary>
        public List<FieldTypeViewModel> fieldTypeIcons
        {
            get
            {
                if (m_def.placableFieldType.IsNullOrEmpty())
                {
                    return Enumerable.Empty<FieldTypeViewModel>().ToList();
                }
                return
                    m_def.placableFieldType.Select(x =>
                    {
                        return new FieldTypeViewModel(x);
                    }).ToList();
            }
        }

        public string gridSprite
        {
            get
            {
                var shape = m_def.shape;
                // The product is truncated to int. Example: a 2x3 shape gives index 6 and
                // CB_UI_Sign_Grid04_A_001, while an area of 17 or more falls back to entry 0.
                int index = (int)(shape.x * shape.y);

                return s_gridSprites.Length <= index ? s_gridSprites[0] : s_gridSprites[index];
            }
        }

        public SpriteRepresentation sprite
        {
            get { return m_def.icon; }
        }

        public bool isSpecialist
        {
            // A building counts as a specialist building when its definition has an active skill.
            get { return m_def.activeSkill != null; }
        }

        public bool isTrainingBuilding
        {
            get { return m_def.isTrainingBuilding; }
        }

        public StaffDef staff
        {
            get
            {
                // Null when the definition has no active skill; the specialist properties below
                // then return null or empty text.
                if (m_def.activeSkill == null) return null;

                return m_def.activeSkill.descDef.staff;
            }
        }

        public bool isUnlockedSpecialist
        {
            get
            {
                var building = m_model as BuildingModel;
                // Models that are not a BuildingModel, such as those given to the parameter
                // constructor, report the specialist as unlocked.
                if (building == null) return true;

                return (building.UnlockActiveSkill());
            }
        }

        public string specialistUnlockLevel
        {
            get
            {
                // Takes the level of the first skill that releases the active skill and formats it
                // as Lv. plus the level, for example Lv.5; returns empty text if there is none.
                var specialSkill = m_def.passiveSkills.OfType<ReleaseActiveSkillPassiveSkill>().FirstOrDefault();
                if (specialSkill == null) return string.Empty;
                return "Lv." + specialSkill.level;
            }
        }


        public SpriteRepresentation specialistImage
        {
            get { return staff != null ? staff.tallImage : null; }
        }

        public SpriteRepresentation specialistIcon
        {
            get { return staff != null ? staff.image : null; }
        }

        public string specialistName
        {
            get { return staff != null ? staff.name : string.Empty; }
        }

        public string specialistDescription
        {
            get { return m_def.activeSkill != null ? m_def.activeSkill.GetDescription() : string.Empty; }
        }

        public string name
        {
            get { return m_def.name; }
        }

        public IEnumerable<ViewModel> stars
        {
            // Repeats one shared placeholder instance m_def.stars times, so only the count carries
            // meaning; Enumerable.Repeat throws for a negative count.
            get { return Enumerable.Repeat(new ViewModel(), m_def.stars); }
        }

        public int needWater{
            // Returns the model's value with its sign flipped; needElectricity does the same.
            get { return -m_model.GetNeedWater(); }
        }

        public int needElectricity
        {
            get { return -m_model.GetNeedElectricity(); }
        }

        public string level{
            // Formats the current and maximum level, for example 3/10.
            get { return string.Format("{0}/{1}", m_model.GetLevel(), m_model.GetMaxLevel()); }
        }

        public bool isLevelMax
        {
            get { return m_model.GetLevel() == m_model.GetMaxLevel(); }
        }

        public string range
        {
            get { 
                var effectRange = m_model.GetEffectRange();
                var shape = m_model.GetShape(false);
                // The effect range extends on both sides of the footprint: a range of (2,1) with a
                // shape of (3,2) gives 7x4.
                return string.Format("{0}x{1}", (effectRange.x * 2) + shape.x, (effectRange.y * 2) + shape.y); 
            }
        }

        public ViewModel description
        {
            // A new description view model is created on each read.
            get { return new BuildingDescriptionViewModel(this, m_model); }
        }

        public string categoryName{
            // Category name and color come from the building type reached through buildingParam,
            // not through m_def.
            get { return m_model.buildingParam.building.type.name; }
        }

        public Color categoryColor{
            get { return m_model.buildingParam.building.type.color; }
        }

        public List<AttackerViewModel> attackers{
            get {
                var products = m_model.buildingParam.GetProductItems();

                // Each product item is cast to SpecialistItemDef. Items of any other type produce
                // an entry with default fields, because the constructor returns early on null.
                return products.Select(a => new AttackerViewModel(a.item as SpecialistItemDef)).ToList();
            }
        }

        /// <summary>
        /// Copies one item's stats at construction, using the level the current session user has
        /// for it.
        /// </summary>
        public class AttackerViewModel : ViewModel
        {
            string m_name;
            SpriteRepresentation m_icon;
            SpriteRepresentation m_image;
            int m_damage;
            int m_hp;
            string m_description;

            public AttackerViewModel(SpecialistItemDef attacker)
            {
                // A null definition leaves the name, sprites and description null, and damage and
                // hp zero.
                if (attacker == null) return;

                var level = Session.current.user.GetAttackerLevel(attacker.attacker.Reference);
            
                m_name = attacker.name;
                m_icon = attacker.icon;
                m_image = attacker.attacker.sprite;
                // Damage per second is truncated to a whole number. For example, 100 damage every 3 seconds
                // gives 33; an interval of half a second doubles the damage.
                m_damage = (int)(level.attackDamage / level.attackInterval.TotalSeconds);
                m_hp = level.hp;
                m_description = attacker.attacker.description;
            }

            public string name{get{return m_name;}}
            public SpriteRepresentation icon{get{return m_icon;}}
            public SpriteRepresentation image{get{return m_image;}}
            public int damage{get{return m_damage;}}
            public int hp{get{return m_hp;}}
            public string description{ get { return m_description; } }


            public void OnClick()
            {
                // Opens the AttackerInfoPanel with this view model as its data.
                PanelManager.Instance.Show<BasicPanel>("AttackerInfoPanel", this);
            }
        }

    }
}
