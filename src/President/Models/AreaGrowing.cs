/*
 * Serializable pair of a people count and a size value. The serializer fills it through the empty
 * constructor, and code fills it directly through the two-argument one.
 */
using President.Networking;
using President.Models.Defs;

namespace President.Models
{
	public class AreaGrowing
	{
		[SerializableField("people")]
		public int people;

		[SerializableField("size", "x*yの値")]
		public int size;

		// ===========================================================

		public AreaGrowing(){}
		public AreaGrowing(int people, int size)
		{
			this.people = people;
			this.size = size;
		}
	}
}
