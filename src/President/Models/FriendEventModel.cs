/*
 * Friend event with a key, a mission and a compatibility version that starts at 1.
 */
using President.Models.Defs;

namespace President.Models
{
	public class FriendEventModel : IHasCompatibleVersion
	{
		[SerializableField("key")]
		protected string m_key;
		[SerializableField("mission")]
		protected MissionDef m_mission;

		[SerializableField("acv")]
		[TemporaryOptional]
		private XorInt m_compatibleVersion = 1;

		public FriendEventModel ()
		{}

		public string key
		{
			get
			{
				return m_key;
			}
		}

		public MissionDef mission {
			get {
				return m_mission;
			}
		}

		public int compatibleVersion {
			get {
				// The stored XorInt is converted to int on return.
				return m_compatibleVersion;
			}
		}
	}
}
