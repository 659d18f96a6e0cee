/*
 * Single-target action that also creates a model; only the public constructor generates the new
 * hash.
 */
using President.Networking;

namespace President.Models
{
	public class ModelGeneratingWithTargetAction<T, U> : SingleTargetAction<U>
		where T : IHasHash
		where U : class, IHasHash, IHasVersion, new()
	{
		protected ModelGeneratingWithTargetAction() : base() { }
		
		public ModelGeneratingWithTargetAction(U target) : base(target)
		{
			// Stored under "generatedHash" because the inherited target already uses the "hash"
			// key.
			this.m_hash = HashGenerator.defaultGenerator.Generate();
		}
		
		[SerializableField("generatedHash")]
		protected string m_hash;

		protected string hash { get { return this.m_hash; } }

		public CollectionManager<T>.Ref generatedModel { get { return new CollectionManager<T>.Ref(this.hash); } }
	}
}
