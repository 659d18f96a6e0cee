/*
 * Pairs a translated name with a color; the name is read from the "id" key, not from a "name" key.
 */
using UnityEngine;

namespace President.Models.Defs
{
	[StaticSerializable]
	public class VariationColor : IStaticSerializable 
	{
		[SerializableField("id")]
		protected TranslateModel m_name;
		public string name { get { return (string)m_name; } }
		[SerializableField("color")]
		protected ColorModel m_color;
		public Color color { get { return m_color.color; } }

		/// <summary>
		/// Both keys are read straight from the dictionary, so a missing "id" or "color" throws
		/// KeyNotFoundException.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			m_name = (TranslateModel)ObjSerializer.DeserializeImpl(ctx, typeof(TranslateModel), dict["id"]);
			m_color = (ColorModel)ObjSerializer.DeserializeImpl(ctx, typeof(ColorModel), dict["color"]);
		}
	}
}
