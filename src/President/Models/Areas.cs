/*
 * Looks up AreaModel entries by definition id or by a user's current area hash, and copies every
 * entry into a fresh list.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	public class Areas : CollectionManager<AreaModel>
	{
		public AreaModel GetByAreaId(int id)
		{
			return elements.Where(x => x.def.id == id).FirstOrDefault();
		}

		public AreaModel Get(UserModel user)
		{
			return GetByHash(user.currentAreaHash);
		}

		public List<AreaModel> GetAll()
		{
			return elements.ToList();
		}
	}
}
