/*
 * Fans a calculator type out over the users of a session: one instance of C per user, self first
 * and then every other user, each set up with its own UserModel. To its parent it looks like a
 * single Takable whose next event is the earliest of its children's, and taking it takes only that
 * child.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models.Future
{
	public class ProxyCalculator<C> : Takable
		where C : Takable, IProxyableCalculator, new()
	{
		/// <summary>
		/// プロキシを有効にするかの判定フラグ。
		/// </summary>
		static readonly bool useProxy = true;

		protected Session m_session;
		[Describe("各ユーザのCalculator")]
		private List<C> m_calculators = new List<C>();
		private Calculator m_parent;

		private C m_minCalculator;

		public override Calculator parent
		{
			get { return m_parent; }
			// Passes the parent to every child so their isOffline reads the same Calculator.
			set {
				m_calculators.ForEach(x => x.parent = value);
				m_parent = value;
			}
		}

		public ProxyCalculator(Session session)
		{
			m_session = session;

			m_calculators.Add(Create(session.self));
			if (useProxy == false)
			{
				return;
			}

			foreach (var user in session.otherUsers)
			{
				m_calculators.Add(Create(user));
			}
		}

		public override DateTime nextEventAt
		{
			get
			{
				// The comparer reads each child's nextEventAt, which computes and caches that
				// child's event; the list always holds at least the self calculator.
				m_minCalculator = m_calculators.MinOrDefault(new NextEventTimeComparer());
				return m_minCalculator.nextEventAt;
			}
		}

		public override void Take()
		{
			// The minimum is found again rather than read from m_minCalculator; the chosen child's
			// Take purges only itself, so the others keep their cached events.
			var calculator = m_calculators.MinOrDefault(new NextEventTimeComparer());
			calculator.Take();
			m_minCalculator = null;
		}

		public override void Purge()
		{
			m_calculators.ForEach(x => x.Purge());
			m_minCalculator = null;
		}

		private C Create(UserModel user)
		{
			// The new() constraint allows this parameterless creation; Setup then binds the user.
			C calculator = new C();
			calculator.Setup(user);
			return calculator;
		}

		public class NextEventTimeComparer : IComparer<C>
		{
			public int Compare(C min, C next)
			{
				return min.nextEventAt.CompareTo(next.nextEventAt);
			}
		}
	}
}
