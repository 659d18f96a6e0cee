/*
 * Wraps a Unity Color and converts it to and from serialized data and hex strings. Serialize
 * writes a list of four bytes in r, g, b, a order. Deserialize accepts either that list or a
 * dictionary keyed r, g, b, a, and GetSchema reports the list form. colorFormat builds an
 * #rrggbbaa string, and colorMarkUpFormat wraps it in a rich-text color tag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President.Models
{
	public class ColorModel : IObjSerializable, IObjDeserializable
	{
		public Color color;
		protected bool isColorValid;
		protected string m_colorFormat;

		public ColorModel() { }

		public ColorModel(int a, int r, int g, int b)
		{
			// Arguments are taken in ARGB order and passed to Color32 in its RGBA order; each int
			// is cut to its low byte.
			color = new Color32((byte)r, (byte)g, (byte)b, (byte)a);
		}

		public ColorModel(Color color)
		{
			this.color = color;
		}

		#region IObjSerializable members

		object IObjSerializable.Serialize(SerializationContext ctx)
		{
			// Converting to Color32 makes each channel a 0–255 byte; for example, Color(1, 0, 0,
			// 1) serializes as [255, 0, 0, 255].
			Color32 clr = color;
			List<object> l = new List<object> ();
			l.Add (clr.r);
			l.Add (clr.g);
			l.Add (clr.b);
			l.Add (clr.a);
			return ObjSerializer.Serialize (l, ctx);
		}
		#endregion

		#region IObjDeserializable members
		void IObjDeserializable.Deserialize( SerializationContext ctx, object o )
		{
			// Kept when o is neither a dictionary nor a list: every channel is 1 out of 255. Each
			// read value is cut to its low byte, so 256 becomes 0.
			Color32 clr = new Color32(1, 1, 1, 1);
			if( o is Dictionary<string,object> )
			{
				Dictionary<string,object> d = o as Dictionary<string,object>;
				clr.r = (byte)ObjSerializer.Deserialize<int>( d[ "r" ], ctx );
				clr.g = (byte)ObjSerializer.Deserialize<int>( d[ "g" ], ctx );
				clr.b = (byte)ObjSerializer.Deserialize<int>( d[ "b" ], ctx );
				clr.a = (byte)ObjSerializer.Deserialize<int>( d[ "a" ], ctx );
			}
			else if ( o is List<object> )
			{
				// The list needs at least four entries, in r, g, b, a order.
				var d = ObjSerializer.Deserialize<List<int>> (o, ctx);

				clr.r = (byte)d [0];
				clr.g = (byte)d [1];
				clr.b = (byte)d [2];
				clr.a = (byte)d [3];
			}
				
			color = clr;
		}
		#endregion

		public string colorFormat
		{
			get
			{
				// Built on first read and reused; assigning color afterwards leaves the cached
				// string as it was.
				if( m_colorFormat == null )
				{
					Color32 c = color;
					m_colorFormat = string.Format ("#{0:x2}{1:x2}{2:x2}{3:x2}", c.r, c.g, c.b, c.a);//RGBA
				}
				return	m_colorFormat;
			}
		}

		public string colorMarkUpFormat
		{
			// Doubled braces leave a literal {0} for a later string.Format, e.g.
			// <color=#ff0000ff>{0}</color> for opaque red.
			get{	return	string.Format( "<color={0}>{{0}}</color>", colorFormat );	}
		}

		public	static object GetSchema()
		{
			return	typeof(List<int>);
		}
	}

}
