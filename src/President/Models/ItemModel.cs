/*
 * Pairs an item definition reference with a count and an optional expiry, and offers gold and
 * price views of that pair. Deserialize reads itemId and count from a dictionary and throws if
 * either key is missing, while expire keeps DateTime.MaxValue when absent.
 */
using System.Collections.Generic;
using System.Linq;
using Core;
using System;

namespace President.Models
{
	[StaticSerializable]
	[Describe("アイテムのidと個数を表す汎用的なデータ構造です。")]
	public class ItemModel : IStaticSerializable, IHasHash, IHasPrice
	{
		[SerializableField("itemId")]
		protected Def<Models.Defs.ItemDef>.Ref m_item;

		[SerializableField("count")]
		protected XorInt m_count;

		[SerializableField("expire")]
		[Optional]
		protected DateTime m_expire = DateTime.MaxValue;

		public ItemModel()
		{
		}

		public ItemModel(Def<Models.Defs.ItemDef>.Ref item, int count)
		{
			m_item = item;
			m_count = (XorInt)count;
		}

		public ItemModel(Models.Defs.ItemDef item, int count) : this(item.Reference, count)
		{
		}

		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dic = o as Dictionary<string, object>;
			object tmp = null;

			tmp = dic["itemId"];
			m_item = new Def<Models.Defs.ItemDef>.Ref(new XorInt(Convert.ToInt32(tmp), ctx));

			tmp = dic["count"];
			m_count = new XorInt(Convert.ToInt32(tmp), ctx);

			if (dic.TryGetValue("expire", out tmp))
			{
				m_expire = (DateTime)ObjSerializer.DeserializeDateTime(ctx, typeof(DateTime), tmp);
			}
		}

		/// <summary>
		/// Built from the item id alone, so two models of the same item with different counts share
		/// a hash.
		/// </summary>
		public string hash
		{
			get
			{
				return m_item.id.ToString();
			}
		}

		public Models.Defs.ItemDef Item
		{
			get { return m_item.Value; }
		}

		public Models.Defs.ItemDef item
		{
			get { return m_item.Value; }
		}

		public int Count
		{
			get { return (int)m_count; }
			set { m_count = (XorInt)value; }
		}

		public int count
		{
			get { return (int)m_count; }
			set { m_count = (XorInt)value; }
		}

		public DateTime expire
		{
			get { return m_expire; }
		}

		/// <summary>
		/// Unit gold times count, e.g. gold 2.5 and count 4 give 10; GetGoldPrice sums these and
		/// rounds the total up.
		/// </summary>
		public float goldPrice
		{
			get { return item.gold * count; }
		}

		/// <summary>
		/// Wraps this model in a one-element item list with zero gold, point and coin, so the price
		/// is the item itself; a new list is built on each read.
		/// </summary>
		public PriceModel price
		{
			get { return new PriceModel(gold: 0, point: 0, coin: 0, items: tempIEnumerable.ToList()); }
		}

		public bool isDefault
		{
			get { return m_item.Value.type == Models.Defs.ItemDef.TYPE.DEFAULT; }
		}

		public bool isAttacker
		{
			get { return m_item.Value.type == Models.Defs.ItemDef.TYPE.SPECIALIST; }
		}

		IEnumerable<ItemModel> tempIEnumerable
		{
			get
			{
				yield return this;
			}
		}
	}
}
