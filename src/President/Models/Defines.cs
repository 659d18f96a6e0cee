/*
 * Holds two serialized data models: the settings and reward list for sharing a screenshot, and a
 * shipping request whose total price is summed from its requested items. SerializableField keys
 * fill the protected fields, and each model exposes them through read-only properties.
 */
using System;
using System.Collections.Generic;

namespace President.Models
{
	public class ShareScreenShotModel
	{
		[SerializableField("reward")]
		protected List<Reward> m_rewrd;

		[SerializableField("canReceive")]
		protected bool m_canReceive;

		[SerializableField("lastSwitchDate")]
		protected string m_lastSwitchDate;

		/// <summary>
		/// The initializer sets true before any deserialization runs, and the field is marked
		/// Optional, unlike the required reward, canReceive and lastSwitchDate fields above.
		/// </summary>
		[SerializableField("enable")]
		[Optional]
		protected bool		m_enable		= true;

		[SerializableField("enableFacebook")]
		[Optional]
		protected bool		m_enableFacebook;

		[SerializableField("enableTwitter")]
		[Optional]
		protected bool		m_enableTwitter	= true;

		public List<Reward> reward { get { return m_rewrd; } }
		public bool canReceive { get { return m_canReceive; } }
		public string lastSwitchDate { get { return m_lastSwitchDate; } }
		public bool enable { get { return m_enable; } }

		public bool enableFacebook { get { return false; } }
		public bool enableTwitter { get { return m_enableTwitter; } }
	}
	// 輸送情報
	public class ShippingModel : ModelBase, IHasPrice
	{
		// 輸送先
		[SerializableField("mobId")]
		protected Def<Models.Defs.MobDef>.Ref m_mob;
		public Models.Defs.MobDef mob { get { return m_mob.Value; } }

		// 依頼内容
		[SerializableField("description")]
		protected TranslateModel m_description;
		public string description { get { return m_description; } }

		// 依頼品
		[SerializableField("items")]
		protected List<Models.Defs.DeliveryItemModel> m_items;
		public List<Models.Defs.DeliveryItemModel> items { get { return m_items; } }

		// 報酬
		[SerializableField("rewards")]
		protected List<Reward> m_rewards;
		public List<Reward> rewards { get { return m_rewards; } }

		// 起票日時
		[SerializableField("startedAt")]
		protected DateTime m_startedAt;
		public DateTime startedAt { get { return m_startedAt;} }

		[SerializableField("isDaily")]
		[TemporaryOptional]
		protected bool m_isDaily;
		public bool isDaily { get { return m_isDaily;} }

		// 料金を返します
		public President.Models.PriceModel price
		{
			get
			{
				// Starts from a new PriceModel and reassigns the result of Add for each item in
				// turn. With an empty items list, the fresh PriceModel is returned unchanged.
				var price = new Models.PriceModel();

				foreach(var item in items)
				{
					price = price.Add(item.price);
				}
				return price;
			}
		}
	}
}
