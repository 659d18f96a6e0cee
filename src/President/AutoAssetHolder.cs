/*
 * Owns a group of requesters made from generators and disposes them together. Set generates the
 * new requesters first and only then disposes the old ones.
 */
using System.Collections.Generic;
using System.Linq;

namespace President
{
	public class AutoAssetHolder
	{
		List<IRequester> m_requesters = new List<IRequester>();

		public AutoAssetHolder()
		{
		}

		public void Set<T>(IEnumerable<T> locations) where T : IRequesterGenerator
		{
			var newRequesters = locations.Select(x => x.Generate()).ToList();
			foreach (var r in m_requesters)
			{
				r.Dispose();
			}
			m_requesters = newRequesters;
		}

		public void Dispose()
		{
			foreach(var r in m_requesters)
			{
				r.Dispose();
			}
			m_requesters.Clear();
		}
	}
}
