/*
 * Holds one text in Japanese, English, "ch" and "kr" variants and returns the variant for the
 * language LanguageManager currently reports. Deserialization accepts either a plain string, which
 * fills all four variants, or a dictionary keyed by language. Serialization writes back the same
 * shape it was read from. An implicit conversion lets the model be used wherever a string is
 * expected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using President.Models;

namespace President.Models
{
	[Describe("")]
	public class TranslateModel : IValidatable, IObjSerializable, IObjDeserializable
	{
		
		#region field
		
		protected string m_ja;
		
		protected string m_en;
		
		[TemporaryOptional]
		protected string m_ch;
		
		[TemporaryOptional]
		protected string m_kr;

		/// <summary>
		/// Set only when Deserialize received a plain string, so that Serialize writes a single
		/// string instead of a dictionary.
		/// </summary>
		private bool m_fromString;

		#endregion

		#region creation

		public TranslateModel(string ja, string en, string ch, string kr)
		{
			m_ja = ja;
			m_en = en;
			m_ch = ch;
			m_kr = kr;
		}

		/// <summary>
		/// Copies the one string into all four languages.
		/// </summary>
		public TranslateModel(string str) : this(str, str, str, str) {}

		#endregion creation

		#region Serialize

		public TranslateModel() { }


		void IObjDeserializable.Deserialize (SerializationContext ctx, object o)
		{
			if (o is string) {
				m_ja = m_en = m_ch = m_kr = o as string;
				m_fromString = true;
			}

			var dict = o as Dictionary<string, object>;
			if (dict != null) {
				// The "ja" and "en" keys are read with the dictionary indexer, so a missing one
				// throws KeyNotFoundException, while absent "ch" or "kr" keys leave those fields
				// unchanged.
				m_ja = (string)dict["ja"];
				m_en = (string)dict["en"];
				if (dict.ContainsKey("ch")) m_ch = (string)dict["ch"];
				if (dict.ContainsKey("kr")) m_kr = (string)dict["kr"];
			}
		}

		object IObjSerializable.Serialize (SerializationContext ctx)
		{
			if (m_fromString) {
				// Only the English text is written, since all four were equal when read.
				return m_en;
			}
			var ret = new Dictionary<string, object>();
			ret["ja"] = m_ja;
			ret["en"] = m_en;
			ret["ch"] = m_ch;
			ret["kr"] = m_kr;
			return ret;
		}

		#endregion

		#region accessor

		protected string ja { get { return m_ja; } }

		protected string en { get { return m_en; } }

		protected string ch { get { return m_ch; } }

		protected string kr { get { return m_kr; } }

		public string Value { get { return GetValue(); } }

		public static TranslateModel Empty()
		{
			return new TranslateModel(string.Empty, string.Empty, string.Empty, string.Empty);
		}
		
		#endregion

		#region private method

		private string GetValue()
		{
			// Any language without a case falls back to English, while "ch" or "kr" may return
			// null if those keys were never supplied.
			switch (Singleton<LanguageManager>.Instance.currentLanguage) {
			case Language.ja:	return m_ja;
			case Language.en:	return m_en;
			case Language.ch:	return m_ch;
			case Language.kr:	return m_kr;
			default:			return m_en;
			}
		}
		
		#endregion

		#region validate

		public virtual void Validate()
		{
			if (m_ja != null) {}
		}

		#endregion

		#region static method
		
		public static object GetSchema()
		{
			return new Dictionary<string, Type> {
				{"ja", typeof(string)},
				{"en", typeof(string)},
				{"ch", typeof(string)},
				{"kr", typeof(string)},
			};
		}

		#endregion

		#region operator

		/// <summary>
		/// A null model converts to null instead of throwing, and any other model converts to its
		/// Value for the current language.
		/// </summary>
		public static implicit operator string(TranslateModel model) { return model == null ? null : model.Value; }

		#endregion
	}
}
