/*
 * Wraps a single serialized flag that is only readable here; no member of this class assigns it.
 */
using System.Xml.Serialization;


namespace President.Models
{
	public class StatusModel : ModelBase , IHasHash
	{
		[SerializableField("status")]
		private bool m_status;
		
		public StatusModel()
		{	}
		
		public bool status
		{
			get{ return m_status; }
		}
	}
}
