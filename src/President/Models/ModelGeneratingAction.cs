/*
 * Action that creates a model: a fresh hash is generated at construction, and generatedModel lets
 * later actions refer to that model by this hash.
 */
namespace President.Models
{
	public class ModelGeneratingAction<T> : PresidentAction where T : IHasHash
	{
		[SerializableField("hash")]
		protected string m_hash;

		public ModelGeneratingAction()
		{
			this.m_hash = HashGenerator.defaultGenerator.Generate();
		}

		protected string hash { get { return this.m_hash; } }

		public CollectionManager<T>.Ref generatedModel { get { return new CollectionManager<T>.Ref(this.hash); } }
	}
}
