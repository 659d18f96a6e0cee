/*
 * Version bookkeeping for actions on one model. It records the model's version and bumps it. On
 * finish it restores the version after a failure or reapplies the bump for a remote action. A
 * subclass can switch all of this off.
 */
using System;

namespace President.Models
{
	public class SingleVersionAction : PresidentAction
	{
		public class TargetAttribute : System.Attribute
		{
			public TargetAttribute(string str)
			{
				target = str;
			}
			public string target { get; set; }
		}

		public SingleVersionAction() : base() { }
	}

	public class SingleVersionAction<T> : SingleVersionAction
		where T : IHasVersion
	{
		protected SingleVersionAction() : base() { }

		protected virtual bool DontManipulateVersion() { return false; }

		protected void StoreAndUpdateVersion(T obj)
		{
			if (obj != null)
			{
				// The old version is recorded even when bumping is switched off.
				this.m_version = obj.version;
				if (!DontManipulateVersion()) obj.UpdateVersion();
			}
		}
		protected void TryRestoreVersion(UserModel context, T obj)
		{
			if (this.DontManipulateVersion()) return;

			if (this.failed) { this.RestoreVersion(obj); }
			else if (this.isRemoteAction) { this.StoreAndUpdateVersion(obj); }
		}

		public void RestoreVersion(T obj)
		{
			if (this.DontManipulateVersion()) return;

			if (obj != null)
			{
				obj.RestoreVersion();
			}
		}

		/// <summary>
		/// Falls back to the type name of T when the class has no TargetAttribute; called on
		/// SingleVersionAction&lt;BuildingModel&gt;, for example, it returns the full name of
		/// BuildingModel.
		/// </summary>
		private static string GetTarget(Type t)
		{
			var a = t.GetAttribute<SingleVersionAction.TargetAttribute>();
			if (a != null) return a.target;
			return typeof(T).ToString();
		}

		public static string[] GetVersionInfo(Type type)
		{
			return new string[] { string.Format("{0}のバージョンを上げます", GetTarget(type)) };
		}

		[SerializableField("version")]
		protected XorInt m_version;
	}
}
