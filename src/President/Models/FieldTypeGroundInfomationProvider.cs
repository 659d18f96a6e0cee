using President.Models.Defs;

namespace President.Models
{
    public class FieldTypeGroundInfomationProvider : IGroundInformationProvider
    {
        Def<AreaDef>.Ref m_area;

        #region IGroundInformationProvider impliments

        /// <param name="x">Column Index</param>
        /// <param name="y">Row Index</param>
        GroundType IGroundInformationProvider.GetAt(int x, int y)
        {
			// NORMAL until SetUp assigns an area. The field lookup takes (row, column), hence (y,
			// x). Only water maps to RIVER.
			return m_area == null ? GroundType.NORMAL : AreaFieldTypeDef.GetArea(m_area.Value).GetFieldType(y, x).isWater ? GroundType.RIVER : GroundType.NORMAL;
        }

        #endregion

        public void SetUp(AreaDef area, AreaSettingModel setting)
        {
            // When dontUseGroundInfo is set, m_area is left unchanged, and it stays null if it was
            // never assigned.
            if (!setting.dontUseGroundInfo)
            {
                m_area = area.Reference;
            }
        }

    }
}
