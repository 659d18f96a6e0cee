using System.Collections.Generic;
using System.Linq;

namespace President
{
	/// <summary>
	/// A master-data record. Every record carries "id" and an optional compatible version "v".
	/// </summary>
	public abstract class Def : IValidatable, IHasValidatables, President.Models.IHasCompatibleVersion
	{
		[SerializableField("id")]
		protected XorInt m_id;

		[SerializableField("v")]
		[Optional]
		protected XorInt m_compatibleVersion;

		public int id { get { return m_id; } }

		public int compatibleVersion { get { return m_compatibleVersion; } }

		public virtual IEnumerable<IValidatable> validatables { get { return Enumerable.Empty<IValidatable>(); } }

		public virtual void Validate()
		{
		}

		public override string ToString()
		{
			return string.Format("{0}({1})", GetType().Name, id);
		}
	}
}
