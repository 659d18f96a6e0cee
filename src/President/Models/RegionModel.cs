/*
 * Maps a region to the API endpoints listed for it, each paired with its own region value.
 */
namespace President.Models {
	public class RegionModel {
		[SerializableField("region")]
		protected string m_region;
		[SerializableField("apis")]
		public ApiRegionModel[] apiRegions;
		public string region { 
			get { return m_region; }
		}
	}

	public class ApiRegionModel {
		[SerializableField("api")]
		protected string m_api;
		[SerializableField("region")]
		protected string m_region;
		
		public string api {
			get {return m_api;}
		}
		public string region {
			get {return m_region;}
		}
	}
}
