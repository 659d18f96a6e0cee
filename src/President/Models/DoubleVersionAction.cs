/*
 * Version bookkeeping for actions that touch two models. The non-generic class holds an attribute
 * that names both targets. The generic class records each model's version before bumping it, and
 * undoes or reapplies the bump when the action finishes.
 */
using System;

namespace President.Models
{
	public class DoubleVersionAction : PresidentAction
	{
		public class TargetAttribute : System.Attribute
		{
			public TargetAttribute(string primary, string secondary)
			{
				this.primaryTarget = primary;
				this.secondaryTarget = secondary;
			}

			public string primaryTarget { get; set; }
			public string secondaryTarget { get; set; }
		}

		public DoubleVersionAction() : base()
		{
		}
	}

	public class DoubleVersionAction<T1, T2> : DoubleVersionAction
		where T1 : IHasVersion
		where T2 : IHasVersion
	{
		protected DoubleVersionAction() : base()
		{
		}

		protected void StoreAndUpdateVersion(T1 t1, T2 t2)
		{
			if (t1 != null)
			{
				this.m_version = t1.version;
				t1.UpdateVersion();
			}

			if (t2 != null)
			{
				this.m_secondaryVersion = t2.version;
				t2.UpdateVersion();
			}
		}

		/// <summary>
		/// A failed action restores both models; a successful action with isRemoteAction set
		/// records and bumps their versions here instead.
		/// </summary>
		protected void TryRestoreVersion(UserModel context, T1 t1, T2 t2)
		{
			if (this.failed)
			{
				this.RestoreVersion(t1, t2);
			}
			else if (this.isRemoteAction)
			{
				this.StoreAndUpdateVersion(t1, t2);
			}
		}

		public void RestoreVersion(T1 t1, T2 t2)
		{
			if (t1 != null)
			{
				t1.RestoreVersion();
			}

			if (t2 != null)
			{
				t2.RestoreVersion();
			}
		}

		/// <summary>
		/// Uses the TargetAttribute on the given type when present, and otherwise the type names of
		/// T1 and T2.
		/// </summary>
		private static string[] GetTarget(Type t)
		{
			var a = t.GetAttribute<DoubleVersionAction.TargetAttribute>();
			if (a != null)
			{
				return new string[] { a.primaryTarget, a.secondaryTarget };
			}

			return new string[] { typeof(T1).ToString(), typeof(T2).ToString() };
		}

		public static string[] GetVersionInfo(Type t)
		{
			var a = GetTarget(t);
			// Each entry states that the version of the named target is raised.
			return new string[] {
				string.Format("{0}のバージョンを上げます", a[0]),
				string.Format("{0}のバージョンを上げます", a[1]),
			};
		}

		[SerializableField("version")]
		protected XorInt m_version;
		[SerializableField("secondaryVersion")]
		protected XorInt m_secondaryVersion;
	}
}
