/*
 * Serialized wrapper around a single optional BuildingModel, which starts as null.
 */
namespace President.Models
{
	public class GachaBuildingModel
	{
		[SerializableField( "building" )]
		[Optional]
		protected BuildingModel m_building = null;

		public BuildingModel Building
		{
			get { return m_building; }
		}
	}
}
