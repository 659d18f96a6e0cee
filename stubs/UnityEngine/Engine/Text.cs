// Stand-in for the Unity engine (text): Font, CharacterInfo and TextMesh keep what is set on them and draw nothing.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8,
	}

	public enum TextAlignment
	{
		Left = 0,
		Center = 1,
		Right = 2,
	}

	public enum FontStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldAndItalic = 3,
	}

	public struct CharacterInfo
	{
		public int index;
		public int size;
		public FontStyle style;
		public float width;
	}

	// No glyph data exists here: every glyph is known, a full-width one as wide as the size, others half as wide.
	public class Font : Object
	{
		public const int DefaultSize = 16;

		public bool GetCharacterInfo(char ch, out CharacterInfo info) => GetCharacterInfo(ch, out info, 0, FontStyle.Normal);
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) => GetCharacterInfo(ch, out info, size, FontStyle.Normal);
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
		{
			int s = size > 0 ? size : DefaultSize;
			bool wide = ch >= 0x1100 && !(ch >= 0xFF61 && ch <= 0xFFDC);
			info = new CharacterInfo { index = ch, size = size, style = style, width = wide ? s : s / 2 };
			return true;
		}

		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public float characterSize { get; set; } = 1f;
		public float lineSpacing { get; set; } = 1f;
		public float offsetZ { get; set; }
		public float tabSize { get; set; } = 4f;
		public TextAlignment alignment { get; set; }
		public TextAnchor anchor { get; set; }
		public Color color { get; set; } = Color.white;
	}
}
