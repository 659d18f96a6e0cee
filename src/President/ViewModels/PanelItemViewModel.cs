/*
 * Exposes one building product definition for a panel row. The name and icon come from the
 * definition's item, and the production time is formatted from its time, while cost is always
 * empty and its colour always white.
 */
using President.Models.Defs;

namespace President.ViewModels
{
    public class PanelItemViewModel : ViewModel
    {
        private BuildingProductItemDef m_def = null;

        public PanelItemViewModel(BuildingProductItemDef def)
        {
            m_def = def;
        }

        public string itemName
        {
            get
            {
                // Reads through the stored definition, which the constructor accepts as passed,
                // with no null check.
                return m_def.item.name;
            }
        }

        public SpriteRepresentation iconImage
        {
            get
            {
                return m_def.item.icon;
            }
        }

        public string cost
        {
            get
            {
                return string.Empty;
            }
        }

        public UnityEngine.Color costColor
        {
            get
            {
                return UnityEngine.Color.white;
            }
        }

        public string productionTime
        {
            get
            {
                return Views.TimeFormatter.FormatTimeSpanForBuildingCategoryInfo(m_def.time);
            }
        }

    }
}
