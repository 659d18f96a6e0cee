/*
 * Action on one versioned model referenced by hash. It caches the resolved model and uses
 * SingleVersionAction to bump the version and roll it back.
 */
namespace President.Models
{
	public abstract class SingleTargetAction<T> : SingleVersionAction<T>
		where T : class, IHasHash, IHasVersion, new()
	{
		protected SingleTargetAction() : base() { }

		public SingleTargetAction(T target) : base()
		{
			this.m_retrievedValue = target;
			// DontManipulateVersion is virtual and is called here, during construction, so an
			// override such as BuildingAction's already reads the session at that point.
			this.StoreAndUpdateVersion(target);
			this.target = new CollectionManager<T>.Ref(target);
		}
		public SingleTargetAction(ModelGeneratingAction<T> pastAction) : this()
		{
			this.target = pastAction.generatedModel;
		}

		protected T GetValue(CollectionManager<T> collection)
		{
			if (this.m_retrievedValue == null)
			{
				this.m_retrievedValue = this.target.GetValue(collection);
			}
			return this.m_retrievedValue;
		}

		public override bool Finish(UserModel context)
		{
			// Works only on the cached model, so a target that was never resolved is left
			// untouched.
			TryRestoreVersion(context, m_retrievedValue);
			return base.Finish(context);
		}

		public void UpdateVersion()
		{
			if (DontManipulateVersion()) return;

			if (m_retrievedValue != null)
			{
				m_version = m_retrievedValue.version;
				m_retrievedValue.UpdateVersion();
			}
		}
		public void RestoreVersion()
		{
			if (DontManipulateVersion()) return;

			if (m_retrievedValue != null)
			{
				RestoreVersion(m_retrievedValue);
			}
		}

		[Optional, SerializableField("hash")]
		public CollectionManager<T>.Ref target;
		private T m_retrievedValue;
	}
}
