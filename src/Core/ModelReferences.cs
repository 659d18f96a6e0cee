using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace Core
{
    /// <summary>
    /// Turns models into the hash references that actions keep (CollectionManager&lt;T&gt;.Ref) and
    /// back into the models a collection holds.
    /// </summary>
    public static class ModelReferences
    {
        public static CollectionManager<T>.Ref Reference<T>(T model) where T : IHasHash
        {
            return new CollectionManager<T>.Ref(model);
        }

        public static IEnumerable<CollectionManager<T>.Ref> References<T>(this IEnumerable<T> models) where T : IHasHash
        {
            return President.Models.ModelExtensions.Reference(models);
        }

        /// <summary>
        /// The models the references name, looked up in the collection (ModelExtensions.Values).
        /// </summary>
        public static IEnumerable<T> Values<T>(IEnumerable<CollectionManager<T>.Ref> references, CollectionManager<T> manager) where T : IHasHash
        {
            return President.Models.ModelExtensions.Values(references, manager);
        }

        /// <summary>
        /// Takes the models as they are now and, while they are worked through, skips each one that
        /// has left the collection in the meantime.
        /// </summary>
        public static IEnumerable<T> ProtectFromRemove<T>(IEnumerable<T> models, CollectionManager<T> manager) where T : IHasHash
        {
            foreach (var model in models.ToList())
            {
                if (manager.Contains(model.hash))
                {
                    yield return model;
                }
            }
        }
    }
}
