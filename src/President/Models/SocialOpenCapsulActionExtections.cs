/*
 * Builds a capsule-open action from the visitor model's id only and executes it for the user,
 * returning the typed result.
 */
namespace President.Models
{
	/// <summary>
	/// 来客訪問の承諾アクション
	/// </summary>
	internal static class SocialOpenCapsulActionExtections
	{
		/// <summary>
		/// 来客の訪問を承諾する
		/// </summary>
		/// <param name="model">承諾する来客</param>
		public static SocialOpenCapsulAction OpenCapsule (this IHasUserExecutor user, VisitorModel model)
		{
			var action = new SocialOpenCapsulAction (model.id);
			return UserActionExecutions.Execute<SocialOpenCapsulAction> (user, action);
		}
	}
}
