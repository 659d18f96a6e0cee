/*
 * LINQ-style helpers for repetition, string joining, folding, sorting into a new list, and
 * removing nulls or one item. Also index search, and min/max selection that returns default
 * instead of throwing on empty input. The min/max methods walk the enumerator once and, because
 * they use strict comparisons, keep the earliest element among ties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President;

namespace President{
    public static class IEnumerableExtensions{
        static Logger logger = new Logger("enumerable");
        #region Mono.Linq
        public static IEnumerable<T> Repeat<T>(this IEnumerable<T> src, int num)
        {
            // Lazy, and enumerates src once per repetition, so src must be re-enumerable; num 0 or
            // less yields nothing.
            for (var i = 0; i < num; i++)
                foreach (var t in src)
                    yield return t;
        }
        #endregion


        #region Mono.Linq Utilities
        /// <summary>
        /// Enumerates src fully once and then returns the same object, so a lazy source runs again
        /// when the result is enumerated.
        /// </summary>
        public static IEnumerable<T> Dump<T>(this IEnumerable<T> src, string label)
        {
            foreach (var x in src)
            {
            }
            return src;
        }

        /// <summary>
        /// Joins each element's ToString with ", "; for example, [1,2,3] gives "1, 2, 3".
        /// </summary>
        public static string Dumped<T>(this IEnumerable<T> src)
        {
            return string.Join(", ", src.Select(x => x.ToString()).ToArray());
        }

        /// <summary>
        /// Left fold: sum starts as the seed and each element replaces it with func(element, sum),
        /// element first. Summing [1,2,3] from 0 gives 6; an empty source returns the seed.
        /// </summary>
        public static TDST Inject<TSRC, TDST>(this IEnumerable<TSRC> src, TDST sum, Func<TSRC, TDST, TDST> func)
        {
            foreach (var x in src)
                sum = func(x, sum);
            return sum;
        }
        #endregion

        #region Additional LINQ methods
        /// <summary>
        /// Copies src into a new list before sorting, leaving the source untouched. List.Sort is
        /// not stable, so equal elements may reorder.
        /// </summary>
        public static List<T> Sorted<T>(this IEnumerable<T> src, Comparison<T> comp) {
            var list = new List<T>(src);
            list.Sort(comp);
            return list;
        }
        
        public static IEnumerable<T> NotNull<T>(this IEnumerable<T> src)
            where T : class
        {
            return from x in src where x != null select x;
        }
        
        /// <summary>
        /// Because a replacement needs a strictly greater comparison, ties keep the earliest
        /// element; keys [3,1,1] return the second element. An empty source gives default(T).
        /// </summary>
        public static T MinOrDefault<T, S>( this IEnumerable<T> src, Func<T,S> func ) where S : IComparable{
            var enumor = src.GetEnumerator();
            if( !enumor.MoveNext() ) return default(T);
            
            var result = enumor.Current;
            var default_value = func( enumor.Current );
            
            while( enumor.MoveNext() ){
                var current = enumor.Current;
                var current_value = func( current );
                if( default_value.CompareTo( current_value ) > 0 ){
                    result = current;
                    default_value = current_value;
                }
            }
            
            return result;
        }
        
        /// <summary>
        /// Same tie rule, applying the comparer to the elements themselves.
        /// </summary>
        public static T MinOrDefault<T>( this IEnumerable<T> src, IComparer<T> comparer ){
            var enumor = src.GetEnumerator();
            if( !enumor.MoveNext() ) return default(T);
            
            var result = enumor.Current;
            while( enumor.MoveNext() ){
                var current = enumor.Current;
                if( comparer.Compare( result, current ) > 0 ){
                    result = current;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Mirror of MinOrDefault using &lt; so the earliest maximum wins; keys [1,4,4] return the
        /// second element.
        /// </summary>
        public static T MaxOrDefault<T, S>( this IEnumerable<T> src, Func<T,S> func ) where S : IComparable{
            var enumor = src.GetEnumerator();
            if( !enumor.MoveNext() ) return default(T);
            
            var result = enumor.Current;
            var default_value = func( enumor.Current );
            
            while( enumor.MoveNext() ){
                var current = enumor.Current;
                var current_value = func( current );
                if( default_value.CompareTo( current_value ) < 0 ){
                    result = current;
                    default_value = current_value;
                }
            }
            
            return result;
        }

        public static T MaxOrDefault<T>( this IEnumerable<T> src, IComparer<T> comparer ){
            var enumor = src.GetEnumerator();
            if( !enumor.MoveNext() ) return default(T);
            
            var result = enumor.Current;
            while( enumor.MoveNext() ){
                var current = enumor.Current;
                if( comparer.Compare( result, current ) < 0 ){
                    result = current;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Returns the zero-based position of the first match, or -1 when nothing matches.
        /// </summary>
        public static int FindIndex<T>( this IEnumerable<T> collection, Func<T,bool> target ) where T : class{
            int index = 0;
            foreach( var i in collection ){
                if( target(i) ) return index;
                index++;
            }
            return -1;
        }
        
        /// <summary>
        /// With the class constraint, != compares references, so every occurrence of that exact
        /// object is removed while equal copies stay.
        /// </summary>
        public static IEnumerable<T> Except<T>( this IEnumerable<T> collection, T except ) where T : class{
            return from x in collection where x != except select x;
        }

        /// <summary>
        /// Where both are in scope, these List and Queue overloads match more specifically than
        /// Enumerable.Any and read Count without enumerating.
        /// </summary>
        public static bool Any<T>( this List<T> collection ){
            return collection.Count > 0;
        }
        public static bool Any<T>( this Queue<T> collection ){
            return collection.Count > 0;
        }
        #endregion
    }
}
