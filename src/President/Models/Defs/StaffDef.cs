using System.Collections.Generic;

namespace President.Models.Defs
{
	/// <summary>
	/// スタッフ(スペシャリスト)マスタ: the specialist who carries out a building's active skill.
	/// image is the icon (Specialist), tallImage the full figure (SpecialistFull) of the same file;
	/// notInvokableMessages are shown when the skill cannot be used now; effectFileName is the
	/// image shown when the staff has helped to clear a happening.
	/// </summary>
	public class StaffDef : Def<StaffDef>
	{
		[SerializableField("name", "名前")]
		private TranslateModel m_name;

		[SerializableField("image", "画像ファイル名")]
		private string m_image;

		[SerializableField("notInvokableMessages", "スキルを発動できないときのメッセージ")]
		private List<string> m_notInvokableMessages;

		[SerializableField("effectColor", "カットインの色")]
		[Optional]
		private ColorModel m_effectColor;

		[SerializableField("effectFileName", "ハプニング解決時の画像")]
		[Optional]
		private string m_effectFileName;

		public string name { get { return m_name; } }

		public SpriteRepresentation image { get { return SpriteRepresentation.Specialist(m_image); } }

		public SpriteRepresentation tallImage { get { return SpriteRepresentation.SpecialistFull(m_image); } }

		public List<string> notInvokableMessages { get { return m_notInvokableMessages; } }

		public ColorModel effectColor { get { return m_effectColor; } }

		public string effectFileName { get { return m_effectFileName; } }
	}
}
