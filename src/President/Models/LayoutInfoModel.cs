/*
 * The layout menu shows only when its stored value is exactly 1, and both values default to 1.
 */
namespace President.Models
{
	public class LayoutInfoModel
	{
		[SerializableField("showLayoutMenu")]
		protected XorInt m_showLayoutMenu = (XorInt)1;

		[SerializableField("layoutCount")]
		[Optional]
		protected XorInt m_layoutCount = (XorInt)1;

		public bool isShowLayoutMenu { get { return (int)m_showLayoutMenu == 1; } }
		public int layoutCount { get { return (int)m_layoutCount; } }
	}
}
