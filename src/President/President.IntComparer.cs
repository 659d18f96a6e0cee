/*
 * Equality comparer for int that uses == and the int's own hash. It is shared through a static
 * instance for collections that take an explicit comparer.
 */
using System.Collections.Generic;
using UnityEngine;
using President;

namespace President
{
	public class IntComparer : IEqualityComparer<int> {
        public static IntComparer comparer = new IntComparer();
        public bool Equals(int v1, int v2) {
          return (v1 == v2);        
        }
      
        public int GetHashCode(int v) {
          return v.GetHashCode();
        }
      }
}
