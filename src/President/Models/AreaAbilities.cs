/*
 * Holds AreaAbilityModel entries and tells subscribers about CREATE and DELETE as entries pass
 * through the base collection's add and remove hooks. ReSetting announces DELETE_ALL, then re-runs
 * InitialInvoke on every held ability and announces INITIALIZE for each, so listeners can rebuild
 * from scratch. The queries filter abilities by type and owning user, checking area coverage of a
 * building or picking the largest move price rate.
 */
using System.Linq;

namespace President.Models
{
	public class AreaAbilities : CollectionManager<AreaAbilityModel>
	{
		public class Event
		{
			public Event(EventType type, AreaAbilityModel ability)
			{
				this.type = type;
				this.model = ability;
			}

			public EventType type { get; private set; }
			public AreaAbilityModel model { get; private set; }
		}

		public enum EventType
		{
			INITIALIZE,
			CREATE,
			DELETE,
			DELETE_ALL
		}

		/// <summary>
		/// The no-op starting delegate lets m_onEvent be invoked without a null check when nobody
		/// has subscribed.
		/// </summary>
		private System.Action<Event> m_onEvent = (x) => { };

		public event System.Action<Event> OnEvent
		{
			add
			{
				m_onEvent += value;
			}

			remove
			{
				m_onEvent -= value;
			}
		}

		public void ReSetting()
		{
			m_onEvent(new Event(EventType.DELETE_ALL, null));
			foreach (AreaAbilityModel m in this)
			{
				m.InitialInvoke();
				m_onEvent(new Event(EventType.INITIALIZE, m));
			}
		}

		public new void Add(AreaAbilityModel val)
		{
			base.Add(val);
		}

		protected override void OnAddElement(AreaAbilityModel element)
		{
			m_onEvent(new Event(EventType.CREATE, element));
			base.OnAddElement(element);
		}

		public new void Remove(AreaAbilityModel val)
		{
			base.Remove(val);
		}

		protected override void OnRemoveElement(AreaAbilityModel element)
		{
			m_onEvent(new Event(EventType.DELETE, element));
			base.OnRemoveElement(element);
		}

		public bool IsEffectAreaAbilities<T>(BuildingModel building) where T : AreaAbilityModel
		{
			var effectAbilities = this.OfType<T>().Where(x => x.IsTarget(building.user.GetValue(Session.current)));
			// The building's area must be covered by the combined areas of the matching abilities.
			return President.Models.IAreaExtensions.IsSuperSetOf(effectAbilities.Select(x => (IArea)x.area), Core.BuildingGeometryExtensions.GetArea(building));
		}

		public int GetMovePriceChangeRate(UserModel user)
		{
			var list = this.Where(x => x.user.IsSameUser(user)).OfType<MovePriceChangeAbilityModel>();
			if (list.Any())
			{
				return list.Max(x => x.rate);
			}

			// With no MovePriceChangeAbilityModel for the user, the rate defaults to 1.
			return 1;
		}
	}
}
