/*
 * Equality comparer for Vector2 that uses Unity's == operator, which treats nearly equal vectors
 * as equal, together with Vector2's own hash.
 */
using System.Collections.Generic;
using UnityEngine;
using President;

namespace President
{
	public class Vector2Comparer : IEqualityComparer<Vector2> {
        public static Vector2Comparer comparer = new Vector2Comparer();
        public bool Equals(Vector2 v1, Vector2 v2) {
          return (v1 == v2);        
        }
      
        public int GetHashCode(Vector2 v) {
          return v.GetHashCode();
        }
      }
}
