/*
 * Pairs a string id with a TranslateModel of four language strings; the nested Ref serializes as
 * just the id and resolves it through a LangPack.
 */
namespace President.Models
{
	public class LangEntry
	{
		[SerializableField("id")]
		public string id;

		[SerializableField("lang")]
		private TranslateModel m_model;

		public LangEntry()
		{
		}

		public LangEntry(string id, string ja, string en, string ch, string kr)
		{
			this.id = id;
			this.m_model = new TranslateModel(ja, en, ch, kr);
		}

		public TranslateModel model
		{
			get
			{
				return this.m_model;
			}
		}

		public class Ref : IObjSerializable, IObjDeserializable
		{
			public string id;

			public Ref()
			{
			}

			public Ref(string id)
			{
				this.id = id;
			}

			object IObjSerializable.Serialize(SerializationContext ctx)
			{
				return this.id;
			}

			void IObjDeserializable.Deserialize(SerializationContext ctx, object o)
			{
				this.id = (string)o;
			}

			/// <summary>
			/// Looks the id up in the pack's dictionary, so an id the pack lacks throws.
			/// </summary>
			public LangEntry Get(LangPack langPack)
			{
				return langPack.GetEntry(this.id);
			}
		}
	}
}
