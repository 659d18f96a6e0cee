/*
 * Keeps a per-item tally of ApplyItemModel entries: UpdateItem adds an entry for an unseen item
 * and otherwise removes or adjusts an existing one.
 */
using System.Collections.Generic;
using System.Linq;

using President.Models.Defs;

namespace President.Models
{
	public class ApplyItems : CollectionManager<ApplyItemModel>
	{
		public void UpdateItem(ItemDef item, int count)
		{
			ApplyItemModel model = GetByItemId(item.id);

			if (null == model)
			{
				Add(new ApplyItemModel(item, count));
				return;
			}

			// Example: a count of 3 with a delta of -3 gives 0, so the entry is removed rather
			// than kept at zero.
			if (0 >= model.count + count)
			{
				Remove(model);
				return;
			}

			model.count += count;
		}

		public ApplyItemModel GetByItemId(int id)
		{
			if (null != elements)
			{
				return elements.Where(x => x.item.id == id).FirstOrDefault();
			}

			return null;
		}

		public List<ApplyItemModel> GetAll()
		{
			return null != elements ? elements.ToList() : new List<ApplyItemModel>();
		}
	}
}
