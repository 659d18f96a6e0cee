/*
 * Base for actions that target one model by reference, serialized under "hash", and look it up in
 * a collection only when first needed.
 */
using UnityEngine;

namespace President.Models
{
	public abstract class BasicAction<T> : PresidentAction where T : class, IHasHash, new()
	{
		/// <summary>
		/// Only a non-null lookup is cached, so a missing model is looked up again on each later
		/// call.
		/// </summary>
		protected T GetValue(CollectionManager<T> collection)
		{
			if (m_retrievedValue == null)
			{
				m_retrievedValue = target.GetValue(collection);
			}
			return m_retrievedValue;
		}

		protected BasicAction() { }

		public BasicAction(T target)
		{
			this.target = new CollectionManager<T>.Ref(target);
		}
		
		public BasicAction(ModelGeneratingAction<T> pastAction) : this()
		{
			this.target = pastAction.generatedModel;
		}

		[Optional, SerializableField("hash")]
		public CollectionManager<T>.Ref target;
		private T m_retrievedValue;
	}
}
