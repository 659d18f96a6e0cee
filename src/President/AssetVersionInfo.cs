/*
 * Serialized name and version pair for one asset directory; version is stored as XorInt and read
 * back as int.
 */
namespace President
{
	public class AssetVersionInfo
	{
		[SerializableField("name")]
		string m_name;
		[SerializableField("version")]
		XorInt m_version;

		public string name
		{
			get
			{
				return m_name;
			}
		}

		public int version
		{
			get
			{
				return (int)m_version;
			}
		}
	}
}
