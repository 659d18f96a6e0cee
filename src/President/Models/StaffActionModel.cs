/*
 * Records a staff state change as the action type that caused it and a reference to the building
 * involved, both serialized and exposed only through getters.
 */
using System.Xml.Serialization;

namespace President.Models
{
	public class StaffActionModel
	{
		/// <summary>
		/// 状態変化のきっかけとなった理由
		/// </summary>
		[SerializableField("userStaffActionType")]
		private StaffActionType m_type;
		
		/// <summary>
		/// 状態変化のきっかけとなったビルにあたるモデル
		/// </summary>
		[SerializableField("userBuildingRankHash")]
		private CollectionManager<BuildingModel>.Ref m_building;
		
		/// <summary>
		/// Leaves the type at its default and the building reference unset.
		/// </summary>
		public StaffActionModel()
		{	}
		
		public StaffActionModel(StaffActionType type, CollectionManager<BuildingModel>.Ref building)
		{
			m_type = type;
			m_building = building;
		}
		
		public StaffActionType type
		{
			get { return m_type; }
		}
		
		public CollectionManager<BuildingModel>.Ref building
		{
			get { return m_building; }
		}
	}
}
