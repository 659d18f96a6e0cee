/*
 * Cross-shaped area made of four arms around a rectangle at x, y that is width by height. Arms of
 * lengthY cells extend from the low-y and high-y sides, and arms of lengthX cells extend from the
 * low-x and high-x sides. The rectangle itself and the diagonal corners are not part of the area,
 * and with both lengths at 0 the area is empty. The enumerator produces points lazily, and both
 * Contains and Count follow that same layout.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace President.Models
{
    /// <summary>十字型の範囲を格納する。</summary>
    public class CrossArea : IEnumerable<Vector2>, IArea
    {
      //--------------------------------
      // 格納メンバー
      //--------------------------------
        public int x { get; private set; }
        public int y { get; private set; }
        public int width { get; private set; }
        public int height { get; private set; }
        public int lengthX { get; private set; }
        public int lengthY { get; private set; }
      //********************************
      // プロパティ
      //--------------------------------
        public bool connected {
            get {
                return false;
            }
        }
      //********************************
      // インスタンス生成
      //--------------------------------
        public CrossArea(int x, int y, int width, int height, int lengthX, int lengthY)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            this.lengthX = lengthX;
            this.lengthY = lengthY;
        }
      //********************************
      // 判定
      //--------------------------------
        public bool Contains(Vector2 pos)
        {
            // Walks the arm points until a match is found, so the cost grows with Count; points
            // are compared with Vector2's == operator.
            return this.Where(x=>x == pos).Any();
        }
      //********************************
      // IEnumerable<Vector2>
      //--------------------------------
        System.Collections.Generic.IEnumerator<Vector2> IEnumerable<Vector2>.GetEnumerator()
        {
            // Arm on the low-y side, running from y - 1 down to y - lengthY in each column. For
            // example, x 5, y 5, width 2 and lengthY 2 give (5,4), (5,3), (6,4) and (6,3).
            for (var x = this.x; x < this.x + this.width; ++x) {
                for (var y = this.y - 1; y >= this.y - this.lengthY; --y) {
                    yield return new Vector2(x, y);
                }
            }
            // Arm on the high-y side, starting just past the rectangle at y + height.
            for (var x = this.x; x < this.x + this.width; ++x) {
                for (var y = this.y + this.height; y < this.y + this.height + this.lengthY; ++y) {
                    yield return new Vector2(x, y);
                }
            }
            // Arm on the low-x side, stepping leftward from x - 1, one row for each rectangle row.
            for (var y = this.y; y < this.y + this.height; ++y) {
                for (var x = this.x - 1; x >= this.x - this.lengthX; --x) {
                    yield return new Vector2(x, y);
                }
            }
            // Arm on the high-x side, starting just past the rectangle at x + width.
            for (var y = this.y; y < this.y + this.height; ++y) {
                for (var x = this.x + this.width; x < this.x + this.width + this.lengthX; ++x) {
                    yield return new Vector2(x, y);
                }
            }
        }
        // IEnumerable
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<Vector2>)this).GetEnumerator();
        }
      //********************************
      // IArea
      //--------------------------------
        public int Count {
            get {
                // Matches the number of listed points; for example, width 2 with lengthY 3 lists
                // 12 points above and below, and this returns 12 for them.
                return this.lengthX * this.height * 2 + this.lengthY * this.width * 2 ;
            }
        }
    }
}
