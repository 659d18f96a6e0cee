/*
 * Request that posts one string of visitor IDs, given to the constructor, to the visitor-add
 * endpoint, with None as its response type.
 */
namespace President.Models.Apis
{
	[Networking.EntryPoint("/users/visitor-add")]
	public class VisitorAdd : Networking.Api<None>
	{
		[Networking.PostParam("visitors", "ゲットしたビジターのID一覧")]
		protected string m_visitors;

		// ===========================================================

		public VisitorAdd(string visitors)
		{
			m_visitors = visitors;
		}
	}
}
