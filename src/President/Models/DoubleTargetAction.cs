/*
 * Action that works on two versioned models at once, each referenced by hash, with
 * DoubleVersionAction's version bookkeeping applied to both.
 */
namespace President.Models
{
	public abstract class DoubleTargetAction<T1, T2> : DoubleVersionAction<T1, T2>
		where T1 : class, IHasHash, IHasVersion, new()
		where T2 : class, IHasHash, IHasVersion, new()
	{
		protected DoubleTargetAction() : base() { }

		public DoubleTargetAction(T1 model1, T2 model2) : base()
		{
			this.m_retrievedValue = model1;
			this.m_secondaryRetrievedValue = model2;
			// Versions are stored and bumped at construction, so the models carry their new
			// versions as soon as the action is created, before it runs.
			this.StoreAndUpdateVersion(model1, model2);
			this.target = new CollectionManager<T1>.Ref(model1);
			this.secondaryTarget = new CollectionManager<T2>.Ref(model2);
		}

		protected T1 GetPrimaryValue(CollectionManager<T1> collection)
		{
			if (this.m_retrievedValue == null)
			{
				this.m_retrievedValue = this.target.GetValue(collection);
			}
			return this.m_retrievedValue;
		}

		protected T2 GetSecondaryValue(CollectionManager<T2> collection)
		{
			if (this.m_secondaryRetrievedValue == null)
			{
				this.m_secondaryRetrievedValue = this.secondaryTarget.GetValue(collection);
			}
			return this.m_secondaryRetrievedValue;
		}

		public override bool Finish(UserModel context)
		{
			// Restores or reapplies versions on the cached models before the base Finish releases
			// the locks; a model never resolved through the getters stays null and is skipped.
			this.TryRestoreVersion(context, this.m_retrievedValue, this.m_secondaryRetrievedValue);
			return base.Finish(context);
		}

		[Optional, SerializableField("hash")]
		public CollectionManager<T1>.Ref target;
		private T1 m_retrievedValue;
		[Optional, SerializableField("secondaryHash")]
		public CollectionManager<T2>.Ref secondaryTarget;
		private T2 m_secondaryRetrievedValue;
	}
}
