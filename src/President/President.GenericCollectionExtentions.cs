/*
 * Small collection helpers. Reset clears a list, set or queue and returns it for chaining; the
 * rest fill sets, read arrays with clamping, and build dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President;

namespace President
{
	public static class GenericCollectionExtensions
	{
		public static List<T> Reset<T>( this List<T> list )
		{
			list.Clear();
			return list;
		}
		
		public static HashSet<T> Reset<T>( this HashSet<T> hashSet )
		{
			hashSet.Clear();
			return hashSet;
		}
		

		public static HashSet<T> Reset<T>( this HashSet<T> hashSet, IEnumerable<T> from )
		{
			hashSet.Clear();
			foreach( var i in from )
			{
				hashSet.Add( i );
			}
			return hashSet;
		}
		
		public static void AddRange<T>( this HashSet<T> hashSet, IEnumerable<T> range )
		{
			foreach( var i in range ) hashSet.Add( i );
		}
		
		public static Queue<T> Reset<T>( this Queue<T> queue )
		{
			queue.Clear();
			return queue;
		}
		
		public static T GetOrLast< T >( this T[] arr, int index )
		{
			// Any index at or past the end returns the last element; for example, index 7 on a
			// 3-element array gives arr[2].
			if( index >= arr.Length - 1 ) return arr[ arr.Length - 1 ];
			return arr[index];
		}
		
		public static Dictionary<T1,T2> ToDic<T1,T2> ( this IEnumerable<T2> values, Func<T2, T1> func )
		{
			var result = new Dictionary<T1, T2>();
			foreach( var v in values )
			{
				// A later value with the same key overwrites the earlier one instead of throwing,
				// so the last value wins.
				result[func(v)] = v;
			}
			return result;
		}
		
		public static Dictionary<T2,T1> ToDicRev<T1,T2> ( this IEnumerable<T2> values, Func<T2, T1> func )
		{
			var result = new Dictionary<T2, T1>();
			foreach( var v in values )
			{
				// Keys are the values themselves; duplicate values keep the last computed result.
				result[v] = func(v);
			}
			return result;
		}
		
		public static T2 GetOrDefault<T1,T2>( this Dictionary<T1,T2> dic, T1 key )
		{
			T2 result = default(T2);
			// TryGetValue sets result to default on a miss, so a missing key returns default(T2).
			dic.TryGetValue( key, out result );
			return result;
		}
	}
}
