/*
 * Grid-cell model that stores x and y and exposes them as a one-cell RectArea and as a Vector2.
 */
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
	public class FieldModel : ModelBase
	{
		[SerializableField("x")]
		public XorInt x;
		[SerializableField("y")]
		public XorInt y;
		
		public FieldModel()
		{
		}

		public FieldModel(Def<FieldDef>.Ref def,int x,int y,string hash)
			:base(hash)
		{
		}

		public RectArea GetArea()
		{
			// Width and height are both 1, anchored at (x, y).
			return new RectArea((int)x,(int)y,1,1);
		}

		public Vector2 pos {
			get {
				return new Vector2((float)x,(float)y);
			}
		}
	}
}
