/*
 * Base for calculators created once per user: Setup stores the user and its string form, taken at
 * setup time, for the described field.
 */
namespace President.Models.Future
{
	public abstract class ProxyableCalculator<T> : Takable<T>, IProxyableCalculator
		where T : class
	{
		protected UserModel m_user;
		[Describe("ユーザ")]
		protected string m_userString;

		public virtual void Setup(UserModel user)
		{
			m_user = user;
			m_userString = user.ToString();
		}
	}
}
