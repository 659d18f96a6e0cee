/*
 * Holds the serial entries deserialized from the "serials" JSON array and exposes them read-only.
 */
using System.Collections.Generic;

namespace President.Models
{
public class SerialListModel
{
	[SerializableField("serials")]
	SerialModel[] m_serials;

	public IEnumerable<SerialModel> serials { get { return m_serials; } }
}

}
