/*
 * Holds a user's items in three lists owned by the user model (default, attacker, event), checks
 * capacity and per-item limits before adding, and pays or subtracts counts. Every default or
 * attacker item is also offered to the indexers, currently only the ticket indexer; event items
 * never are. m_minExpired caches the earliest expiry so RemoveExpired can return at once until
 * that moment passes, and Get, GetPair, HasAll and GetInsufficients sweep expired entries before
 * looking up. Changes are reported through OnEvent, usually as UPDATE.
 */
namespace President.Models
{
	using System.Collections.Generic;
	using System.Linq;
	using Defs;

	public class Items
	{
		public class Event
		{
			public Event(EventType type, ItemModel item)
			{
				this.type = type;
				this.model = item;
			}

			public EventType type { get; private set; }
			public ItemModel model { get; private set; }
		}

		/// <summary>
		/// Built with a predicate that matches only TICKET-type items.
		/// </summary>
		ItemTypeIndexer m_tickets;
		UserModel m_user;
		
		/// <summary>
		/// Earliest expiry among held items; DateTime.MaxValue after a sweep finds nothing, and
		/// DateTime.MinValue forces the next RemoveExpired call to scan.
		/// </summary>
		System.DateTime m_minExpired;
		/// <summary>
		/// Set when an event item with no expiry is added; it lets UpdateEventItems make a single
		/// server request.
		/// </summary>
		bool m_requireUpdate;

		public Items(UserModel user)
		{
			m_tickets = new ItemTypeIndexer(x => x.Item.type == ItemDef.TYPE.TICKET);

			m_user = user;

			foreach (var item in defaultItems)
			{
				foreach (var indexer in m_indexers)
					indexer.Add(item);
			}

			
			// MinOrDefault yields the item with the smallest expire, or null if there are no
			// items, in which case m_minExpired stays at its default and the first RemoveExpired
			// call scans.
			var firstExpire = defaultItems.Concat(attackerItems).Concat(eventItems).MinOrDefault(d => d.expire);
			if (firstExpire != null)
				m_minExpired = firstExpire.expire;
		}

		IEnumerable<IUserItemIndexer> m_indexers
		{
			get
			{
				yield return m_tickets;
			}
		}

		public event System.Action<Event> OnEvent = x => { };

		public ItemTypeIndexer tickets { get { return m_tickets; } }

		public int capacity { get { return m_user.capacity.itemCapacity; } }
		public int capacityForAttacker { get { return m_user.capacity.attackerCapacity; } }

		List<ItemModel> defaultItems { get { return m_user.defaultItems; } }
		List<ItemModel> attackerItems { get { return m_user.attackerItems; } }
		List<ItemModel> eventItems { get { return m_user.eventItems; } }

		public void SetCapacity(int cap)
		{
			m_user.capacity.itemCapacity = cap;
			OnEvent(new Event(EventType.UPDATE, null));
		}

		public void SetCapacityForAttacker(int cap)
		{
			m_user.capacity.attackerCapacity = cap;
			OnEvent(new Event(EventType.UPDATE, null));
		}

		public bool Addable(List<ItemModel> items)
		{
			// Checks the combined default and attacker totals first, then each entry alone; for
			// example, capacity 10, 8 held and two default entries of 2 each gives 12 > 10, so the
			// list fails even though each entry would fit alone.
			var stacker = items.Where(x => x.isDefault).Select(x => x.count).Sum();
			if (stacker > 0)
			{
				if (GetCount() + stacker > capacity)
					return false;
			}
			var attacker = items.Where(x => x.isAttacker).Select(x => x.count).Sum();
			if (attacker > 0)
			{
				if (GetAttackerCount() + attacker > capacityForAttacker)
					return false;
			}

			return items.All(item => Addable(item.item, (uint)item.count));
		}

		public bool Addable(ItemDef item, uint count)
		{
			// Event items skip all capacity and stack limits.
			if (item.type == ItemDef.TYPE.EVENT) return true;

			if (item.isDefault && count > 0 && GetCount() + count > capacity)
				return false;

			if (item.isAttacker && count > 0 && GetAttackerCount() + count > capacityForAttacker)
				return false;

			// The stack limit applies to held plus added: with maxItemCount 99, 95 held and 5
			// added gives 100, so this returns false.
			var have = GetByItemId(item.id);
			if (have != null)
			{
				if ((have.count + count) > ConstantsDef.Instance.maxItemCount)
					return false;
			}
			else
			{
				if (count > ConstantsDef.Instance.maxItemCount)
					return false;
			}
			return true;
		}

		/// <summary>
		/// On failure nothing is added, and an overflow event with a null model is raised; the
		/// attacker variant is chosen by the item's isAttacker flag.
		/// </summary>
		public bool TryAdd(ItemDef item, uint count)
		{
			if (Addable(item, count) == false)
			{
				var evt = item.isAttacker ? EventType.OVER_FLOW_ATTACKER : EventType.OVER_FLOW;
				OnEvent(new Event(evt, null));
				return false;
			}

			Add(item, count);
			return true;
		}

		/// <summary>
		/// Add performs no capacity check; TryAdd is the checked path. The lookup here does not
		/// sweep expired entries first.
		/// </summary>
		public void Add(ItemDef item, uint count)
		{
			var have = GetByItemId(item.id);
			if (have != null)
				have.Count += (int)count;
			else
			{
				have = new ItemModel(item, (int)count);
				if (have.expire < m_minExpired)
					m_minExpired = have.expire;
				// The item type decides which list owns a new model; only non-event items are
				// passed to the indexers.
				if (item.type == ItemDef.TYPE.EVENT)
				{
					eventItems.Add(have);
					if (have.expire == System.DateTime.MaxValue)
						m_requireUpdate = true;
				}
				else if (item.type == ItemDef.TYPE.SPECIALIST)
				{
					attackerItems.Add(have);
					foreach (var indexer in m_indexers)
						indexer.Add(have);
				}
				else
				{
					defaultItems.Add(have);
					foreach (var indexer in m_indexers)
						indexer.Add(have);
				}
			}
			OnEvent(new Event(EventType.UPDATE, have));
		}

		public void Sub(ItemDef item, uint count)
		{
			// GetPair also returns the list that owns the model, so an emptied stack can be
			// removed from the correct list.
			var pair = GetPair(item);
			var have = pair.first;
			if (have == null) return;

			have.Count -= (int)count;

			if (have.Count <= 0)
			{
				pair.second.Remove(have);
				foreach (var indexer in m_indexers)
					indexer.Remove(have);
			}

			// The UPDATE event carries the model even when it was just removed, with its count at
			// zero or below.
			OnEvent(new Event(EventType.UPDATE, have));

			if (have.Count <= 0) m_tickets.Remove(have);
		}

		public bool HasAll(List<ItemModel> items)
		{
			if (items == null) return true;
			// A null list, or an entry asking for zero, always counts as satisfied; otherwise the
			// item must be held with at least the requested count.
			return items.Select(x => STuple.Create(x.count, Get(x.item))).All(x => x.first == 0 || (x.second != null && x.second.count >= x.first));
		}
		
		/// <summary>
		/// Throws InvalidOperationException on a missing or short item, but entries processed
		/// before it stay deducted, so check with HasAll first. Raises no event.
		/// </summary>
		public void Pay(List<ItemModel> items)
		{
			if (items == null) return;

			foreach (var pack in items)
			{
				if (pack.count == 0)
					continue;

				var pair = GetPair(pack.item);
				var have = pair.first;
				if (have == null || have.count < pack.count)
				{
					throw new System.InvalidOperationException();
				}
				have.count -= pack.count;

				if (have.count <= 0)
				{
					pair.second.Remove(have);
					foreach (var indexer in m_indexers)
						indexer.Remove(have);
				}
			}
		}

		/// <summary>
		/// Sums counts of default items only, without sweeping expired ones.
		/// </summary>
		public int GetCount() { return GetDefaults().Select(x => x.count).Sum(); }
		public int GetAttackerCount() { return GetAttackers().Select(x => x.count).Sum(); }

		public int GetCount(ItemDef item)
		{
			var v = Get(item);
			return v == null ? 0 : v.count;
		}

		public ItemModel Get(ItemDef item)
		{
			RemoveExpired();
			return GetByItemId(item.id);
		}

		public ItemModel GetByItemId(int id) { return GetPairByItemId(id).first; }

		STuple<ItemModel, List<ItemModel>> GetPair(ItemDef item)
		{
			RemoveExpired();
			return GetPairByItemId(item.id);
		}

		/// <summary>
		/// Searches default, then attacker, then event items, and returns the first match with its
		/// owning list, or (null, null).
		/// </summary>
		STuple<ItemModel, List<ItemModel>> GetPairByItemId(int id)
		{
			ItemModel have = null;
			have = defaultItems.FirstOrDefault(x => x.Item.id == id);
			if (have != null)
				return STuple.Create(have, defaultItems);

			have = attackerItems.FirstOrDefault(x => x.Item.id == id);
			if (have != null)
				return STuple.Create(have, attackerItems);

			have = eventItems.FirstOrDefault(x => x.Item.id == id);
			if (have != null)
				return STuple.Create(have, eventItems);

			return STuple.Create<ItemModel, List<ItemModel>>(null, null);
		}

		public List<ItemModel> GetAll()
		{
			return defaultItems.Concat(attackerItems).Concat(eventItems).ToList();
		}

		/// <summary>
		/// Returns the live list, so callers that change it change the held items.
		/// </summary>
		public List<ItemModel> GetDefaults()
		{
			return defaultItems;
		}

		public List<ItemModel> GetAttackers()
		{
			return attackerItems;
		}

		public List<ItemModel> GetInsufficients(List<ItemModel> items)
		{
			var ret = new List<ItemModel>();
			foreach (var pack in items)
			{
				var have = Get(pack.item);
				if (have == null)
				{
					ret.Add(new ItemModel(pack.item, pack.count));
					continue;
				}
				// Only the shortfall is reported: 5 needed with 3 held gives an entry of 2; enough
				// held gives no entry.
				if (pack.count - have.count > 0)
				{
					ret.Add(new ItemModel(pack.item, Mathi.Max(0, pack.count - have.count)));
				}
			}
			return ret;
		}

		public void RemoveExpired()
		{
			var time = TimeProvider.time;
			// Fast path: nothing can have expired before the cached earliest expiry.
			if (time <= m_minExpired)
				return;

			// Each query is copied with ToList before removal so the list is not changed while it
			// is enumerated.
			foreach (var expired in defaultItems.Where(i => i.expire <= time).ToList())
			{
				defaultItems.Remove(expired);
				foreach (var indexer in m_indexers)
					indexer.Remove(expired);
			}
			foreach (var expired in attackerItems.Where(i => i.expire <= time).ToList())
			{
				attackerItems.Remove(expired);
				foreach (var indexer in m_indexers)
					indexer.Remove(expired);
			}
			// Event items were never added to indexers, so only the list is updated.
			foreach (var expired in eventItems.Where(i => i.expire <= time).ToList())
			{
				eventItems.Remove(expired);
			}

			var newMin = defaultItems.Concat(attackerItems).Concat(eventItems).MinOrDefault(d => d.expire);
			m_minExpired = newMin == null ? System.DateTime.MaxValue : newMin.expire;
		}

		public void UpdateEventItems()
		{
			// The flag is cleared before the request, so repeated calls send at most one request
			// until another undated event item is added.
			if (m_requireUpdate == false)	return;

			m_requireUpdate = false;
			Singleton<HttpManager>.Current.GetUserEventItems(
				res => {
					m_user.eventItems = res.eventItems;
					// The list is replaced by the server's data, so the cached minimum is reset to
					// force a full scan on the next sweep.
					m_minExpired = System.DateTime.MinValue;
					OnEvent(new Event(EventType.UPDATE, null));
				}
			);
		}

		public enum EventType
		{
			CREATE,
			UPDATE,
			OVER_FLOW,
			OVER_FLOW_ATTACKER
		}
	}
}
