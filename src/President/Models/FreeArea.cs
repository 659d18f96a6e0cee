/*
 * Area holding an arbitrary set of points rather than a shape. Points go into a hash set built
 * with Vector2Comparer.comparer, so adding a point that the comparer finds equal to a stored one
 * has no effect. Count, Contains and enumeration all work on that deduplicated set.
 */
using System.Collections.Generic;

namespace President.Models
{
    /// <summary>飛び飛びの範囲を格納する。</summary>
    public class FreeArea : IEnumerable<UnityEngine.Vector2>, IArea
    {
      //--------------------------------
      // 格納メンバー
      //--------------------------------
        HashSet<UnityEngine.Vector2> m_points;
      //********************************
      // インスタンス生成
      //--------------------------------
        public FreeArea()
        {
            // Both constructors use the same comparer, so instances built either way treat equal
            // points alike.
            m_points = new HashSet<UnityEngine.Vector2>(Vector2Comparer.comparer);
        }
        public FreeArea(IEnumerable<UnityEngine.Vector2> points)
        {
            // Duplicate points in the input collapse here, so Count can be smaller than the number
            // of input points.
            m_points = new HashSet<UnityEngine.Vector2>(points, Vector2Comparer.comparer);
        }
      //********************************
      // IEnumerable<Vector2>
      //--------------------------------
        /// <summary>点を列挙する</summary>
        System.Collections.Generic.IEnumerator<UnityEngine.Vector2> IEnumerable<UnityEngine.Vector2>.GetEnumerator()
        {
            // Enumerates the set directly, so points come in the hash set's order rather than
            // insertion order. Adding points while enumerating makes the enumerator throw.
            return m_points.GetEnumerator();
        }
      //********************************
      // IEnumerable
      //--------------------------------
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<UnityEngine.Vector2>)this).GetEnumerator();
        }
      //********************************
      // IArea
      //--------------------------------
        /// <summary>エリアが単一の長方形ではないかもしれないかどうか</summary>
        public bool connected {
            get { return false; }
        }
        /// <summary>格納点数を返却する</summary>
        public int Count {
            get {
                return m_points.Count;
            }
        }
        /// <summary>格納点を増加する</summary>
        public void Append(UnityEngine.Vector2 pos)
        {
            m_points.Add(pos);
        }
        /// <summary>格納点を増加する</summary>
        public void Append(IArea area)
        {
            // Copies every point the other area yields, including repeated points from a
            // CombinedArea, and the set keeps each of them once.
            foreach (var point in area)
                m_points.Add(point);
        }
        /// <summary>指定した座標が格納されていれば真。</summary>
        public bool Contains(UnityEngine.Vector2 pos)
        {
            return m_points.Contains(pos);
        }
    }
}
