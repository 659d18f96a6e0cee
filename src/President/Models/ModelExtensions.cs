/*
 * Converts between values and reference wrappers for two kinds of reference: Def<T>.Ref for
 * definitions and CollectionManager<T>.Ref for hashed models. Going from value to reference wraps
 * each item. Going back unwraps Def refs directly, and resolves CollectionManager refs against a
 * manager the caller passes in. The collection methods are lazy iterators.
 */
using System.Collections.Generic;

namespace President.Models {
    public static class ModelExtensions {
        /// <summary>
        /// Deferred: no Ref is created until the result is enumerated, and each enumeration creates
        /// new Ref objects.
        /// </summary>
        public static IEnumerable<Def<T>.Ref> Reference<T>(this IEnumerable<Def<T>> collection) where T : Def {
            foreach (var val in collection) {
                yield return new Def<T>.Ref(val);
            }
            yield break;
        }

        public static IEnumerable<T> Values<T>(this IEnumerable<Def<T>.Ref> collection) where T : Def {
            foreach (var val in collection) {
                // Reads each Ref's Value at enumeration time, so the result reflects the
                // definitions as they are when iterated.
                yield return val.Value;
            }
            yield break;
        }

        /// <summary>
        /// The reference to one model.
        /// </summary>
        public static CollectionManager<T>.Ref Reference<T>(this T model) where T : IHasHash {
            // Wraps a single model, in contrast to the collection overloads, which wrap each
            // element.
            return new CollectionManager<T>.Ref(model);
        }

        public static IEnumerable<CollectionManager<T>.Ref> Reference<T>(this IEnumerable<T> collection) where T : IHasHash {
            foreach (var val in collection) {
                yield return new CollectionManager<T>.Ref(val);
            }
            yield break;
        }

        /// <summary>
        /// Each Ref is resolved against the given manager, so the result depends on that manager's
        /// contents at enumeration time.
        /// </summary>
        /// <summary>
        /// manager.Values(refs) for refs.Values(manager).
        /// </summary>
        public static IEnumerable<T> Values<T>(this CollectionManager<T> manager, IEnumerable<CollectionManager<T>.Ref> collection) where T : IHasHash {
            // Only swaps the argument order, so the manager can be written first.
            return collection.Values(manager);
        }

        public static IEnumerable<T> Values<T>(this IEnumerable<CollectionManager<T>.Ref> collection, CollectionManager<T> manager) where T : IHasHash {
            foreach (var val in collection) {
                // Resolution is repeated on every enumeration, so iterating the result twice
                // queries the manager twice.
                yield return val.GetValue(manager);
            }
            yield break;
        }
    }
}
