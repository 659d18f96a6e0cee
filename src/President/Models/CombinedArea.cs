/*
 * Area made of a list of rectangles that answers containment, point enumeration and counts by
 * walking each rectangle in insertion order. Rectangles are added with Append, and IsConnected
 * tells whether a new one touches any stored one. SplitImpl regroups the stored rectangles into
 * separate CombinedArea instances, each holding rectangles that are linked to each other through
 * touches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Models
{
    /// <summary>連結しうる複数のエリアを結合させたもの。</summary>
    public class CombinedArea : IEnumerable<Vector2>, IArea
    {
      //--------------------------------
      // 格納メンバー
      //--------------------------------
        LinkedList<RectArea> m_areas = new LinkedList<RectArea>();

      //********************************
      // インスタンス生成
      //--------------------------------
        public CombinedArea()
        {
        }
      //********************************
      // プロパティ
      //--------------------------------
        public bool connected {
            get {
                return false;
            }
        }
      //********************************
      // マップ位置判定
      //--------------------------------
        public bool Contains(Vector2 pos)
        {
            // A point is inside when any rectangle contains it; with no rectangles the result is
            // false.
            foreach (var area in m_areas) {
                if (area.Contains(pos))
                    return true;
            }
            return false;
        }
      //********************************
      // IEnumerable<Vector2>
      //--------------------------------
        System.Collections.Generic.IEnumerator<Vector2> IEnumerable<Vector2>.GetEnumerator()
        {
            // Points are yielded rectangle by rectangle, so a point lying in two overlapping
            // rectangles comes out twice.
            foreach (var area in m_areas) {
                foreach (var point in area)
                    yield return point;
            }
        }
      //********************************
      // IEnumerable
      //--------------------------------
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<Vector2>)this).GetEnumerator();
        }
      //********************************
      // IArea
      //--------------------------------
        /// <summary>他の矩形と結合できるかどうか。</summary>
        public bool IsConnected(RectArea rect)
        {
            // An empty combination accepts any rectangle, which lets SplitImpl seed each new group
            // with the first leftover rectangle.
            if (m_areas.Count == 0)
                return true;
            foreach (var area in m_areas) {
                if (area.IsConnected(rect))
                    return true;
            }
            return false;
        }

        /// <summary>矩形を追加する</summary>
        public void Append(RectArea area)
        {
            // Rectangles with no points are not stored, so they never affect containment,
            // enumeration or counts.
            if (area.Count > 0) {
                m_areas.AddLast(area);
            }
        }
        /// <summary>格納点数を返却する</summary>
        public int Count {
            get {
                // Sums each rectangle's own Count, so a point in two overlapping rectangles is
                // counted twice, in step with the enumerator.
                return m_areas.Select(x => x.Count).Sum();
            }
        }

        /// <summary>左上の座標を返却する / 内部処理</summary>
        public Vector2 GetLeftUpImpl()
        {
            // With no rectangles stored, the method returns (-10000, -10000).
            var leftup = -Vector3.one * 10000;
            foreach (var area in m_areas) {
                if (leftup.y <= area.y && leftup.x <= area.x)
                    leftup = new Vector2(area.x, area.y);
            }
            return leftup;
        }

        // 結合できるところまでで分割を行う
        public IEnumerable<IArea> SplitImpl()
        {
            // Working set of rectangles not yet placed in a group; rectangles that are equal under
            // RectArea's equality are held once. The method is lazy, so grouping runs as the
            // caller enumerates and starts over on each new enumeration.
            var rest = new HashSet<RectArea>(m_areas);

            while (rest.Any()) {
                // Each fresh group removes at least the first rectangle it checks from rest,
                // because an empty group accepts anything, so every outer pass shrinks rest and
                // the loop ends.
                var result = new CombinedArea();

                // Passes over a snapshot repeat until none joins, so a rectangle that only joins
                // through one added later in a pass is still taken into this group.
                bool added;
                do {
                    added = false;
                    foreach (var area in rest.ToArray()) {
                        if (result.IsConnected(area)) {
                            // A zero-point rectangle is removed from rest here without being
                            // stored. The group then stays empty and accepts the next rectangle
                            // too, so a group made only of such rectangles is yielded empty.
                            result.Append(area);
                            rest.Remove(area);
                            added = true;
                        }
                    }
                } while (added && rest.Any());
                yield return result;
            }
        }
    }
}
