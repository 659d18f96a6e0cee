/*
 * One serial entry filled from the JSON keys id, name and endDate; the id is stored as XorInt and
 * read back as an int.
 */
using System;
using President.Models.Defs;

namespace President.Models
{

public class SerialModel
{
	[SerializableField("id")]
	XorInt m_id;

	[SerializableField("name")]
	string m_name;

	[SerializableField("endDate")]
	DateTime m_endDate;

	public int id { get { return m_id; } }
	public string name { get { return m_name; } }
	public DateTime endDate { get { return m_endDate; } }
}

}
