/*
 * Equality comparer over object whose == is reference equality, so two separately boxed copies of
 * the same value are not equal.
 */
using System.Collections.Generic;
using UnityEngine;
using President;

namespace President
{
	public class ObjectComparer : IEqualityComparer<object>
	{
		public static ObjectComparer comparer = new ObjectComparer();
        public bool Equals(object v1, object v2) {
          return (v1 == v2);        
        }
      
        public int GetHashCode(object v) {
          return v.GetHashCode();
        }
	}
}
