/*
 * Request that posts one string of visitor IDs, given to the constructor, to the visitor-set-old
 * endpoint, with None as its response type.
 */
namespace President.Models.Apis
{
	[Networking.EntryPoint("/users/visitor-set-old")]
	public class VisitorSetOld : Networking.Api<None>
	{
		[Networking.PostParam("visitors", "ニュー表示されなくなったID一覧")]
		protected string m_visitors;

		// ===========================================================

		public VisitorSetOld (string visitors)
		{
			m_visitors = visitors;
		}
	}
}
