/*
 * Defines a visitor by translated name, model path and number of color variations. Static helpers
 * build zero-padded asset names, e.g. index 3 gives "03_chara" and "03_icon".
 */
using System.Linq;
using System.Linq.Expressions;
using UnityEngine;

namespace President.Models.Defs
{
	[StaticSerializable]
	public class VisitorDef : Def<VisitorDef>
	{
		[SerializableField("name", remarks : "UIに表示する名前")]
		protected TranslateModel m_name;
		public TranslateModel name
		{
			get { return m_name; }
		}

		[SerializableField("modelPath", remarks : "アセットバンドルのモデルパス")]
		protected TranslateModel m_modelPath;
		public string modelPath { get { return m_modelPath; } }

		[SerializableField("variationNum", remarks : "カラーバリエーション数")]
		protected XorInt m_variationNum;
		public int variationNum { get { return m_variationNum; } }

		public static string texPath(int index) { return string.Format("{0}_chara", index.ToString("D2"));; }
		public static string iconPath(int index) { return string.Format("{0}_icon", index.ToString("D2"));; }

		/// <summary>
		/// Takes the largest variationNum across all visitor definitions; with none loaded, Max on
		/// the empty sequence throws InvalidOperationException.
		/// </summary>
		public static int MaxVariationNum() {
			return Def<VisitorDef>.GetAll ().Select (v => v.variationNum).Max ();
		}
	}
}
