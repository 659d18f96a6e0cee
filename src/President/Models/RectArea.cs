/*
 * Represents an integer grid rectangle by its minimum corner and size, with inclusive maxX and
 * maxY derived as x+width-1. It provides intersection, union, expansion, containment, neighbour
 * and edge walks, centre distance, and random placement that avoids other areas. It also converts
 * to and from a serialized list of four ints. Enumerating it yields every cell column by column.
 * Storage is a sentinel recognized by IsStorage, and Empty is what And returns when two rects do
 * not overlap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using President.Models.Defs;

namespace President.Models {

// so overkill...
public struct RectArea : IEnumerable<Vector2>, IObjSerializable, IObjDeserializable, IArea {
	public static readonly RectArea Storage = new RectArea(-1, -1, 0, 0);
	public static readonly RectArea Empty = new RectArea(0, 0, 0, 0);
	
	public RectArea(int x, int y, int width, int height) {
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}

	/// <summary>
	/// Each component is rounded to the nearest int, so pos (1.6, 2.4) gives x=2, y=2.
	/// </summary>
	public RectArea(Vector2 pos, Vector2 size)
	{
		this.x = Mathf.RoundToInt(pos.x);
		this.y = Mathf.RoundToInt(pos.y);
		this.width = Mathf.RoundToInt(size.x);
		this.height = Mathf.RoundToInt(size.y);
	}

	public bool connected {
		get {
			return true;
		}
	}

	public int x {
		get;
		private set;
	}

	public int y {
		get;
		private set;
	}

	public int width {
		get;
		private set;
	}

	public int height {
		get;
		private set;
	}

	/// <summary>
	/// This is the last column inside the rect. For width 0 it is x-1.
	/// </summary>
	public int maxX {
		get {
			return x+width-1;
		}
	}

	public int maxY {
		get {
			return y+height-1;
		}
	}

	public Vector2 pos {
		get {
			return new Vector2 ((float)x, (float)y);
		}
	}

	public int Count {
		get {
			return width * height;
		}
	}

	/// <summary>
	/// Bounds are inclusive, so FromMinMax(2,3,4,3) gives width 3 and height 1.
	/// </summary>
	public static RectArea FromMinMax(int minX, int minY, int maxX, int maxY) {
		return new RectArea (minX, minY, maxX - minX + 1, maxY - minY + 1);
	}
	public int[] ToMinMax() {
		return new int[4] { x, y, x + width - 1, y + height - 1 };
	}

	/// <summary>
	/// Returns the overlapping cells. For example, rect(0,0,3,3) and rect(2,1,3,3) give
	/// FromMinMax(2,1,2,2), which is rect(2,1,1,2).
	/// </summary>
	public RectArea And(RectArea area) {
		if (IsConnected (area)) {
			return FromMinMax (
				Mathf.Max (x, area.x),
				Mathf.Max (y, area.y),
				Mathf.Min (maxX, area.maxX),
				Mathf.Min (maxY, area.maxY)
			);
		} else {
			return RectArea.Empty;
		}
	}

	public bool Equals(RectArea other) {
		return other.x == x && other.y == y && other.width == width && other.height == height;
	}

	/// <summary>
	/// Tests for real overlap on inclusive bounds. Rects that only share an edge, such as
	/// rect(0,0,2,2) and rect(2,0,2,2), are not connected, because 2 &lt; 1+1 fails.
	/// </summary>
	public bool IsConnected(RectArea rect) {
		return (
			x < rect.maxX+1
			&& rect.x < maxX+1
			&& y < rect.maxY+1
			&& rect.y < maxY+1
		);
	}

	/// <summary>
	/// Grows one side only. UL and BL move the origin back so the new strip lies on the low y or
	/// low x side, while UR and BR only add height or width. Any other direction throws.
	/// </summary>
	public RectArea GetExpandedArea(Direction dir, int expand=1) {
		switch (dir) {
		case Direction.UL:
			return new RectArea (x, y - expand, width, height + expand);
		case Direction.UR:
			return new RectArea (x,      y,      width + expand, height);
		case Direction.BL:
			return new RectArea (x - expand, y,      width + expand, height);
		case Direction.BR:
			return new RectArea (x,      y,      width,          height + expand);
		default:
			throw new System.InvalidOperationException ("invalid dir");
		}
	}

	/// <summary>
	/// Grows every side, so rect(2,2,1,1) with 1 becomes rect(1,1,3,3). A negative value shrinks
	/// it.
	/// </summary>
	public RectArea GetExpandedArea(int expand) {
		return new RectArea (x - expand, y - expand, width + expand*2, height + expand*2);
	}

	public RectArea GetExpandedArea(int expandX, int expandY) {
		return new RectArea (x - expandX, y - expandY, width + expandX*2, height + expandY*2);
	}

	public RectArea GetExpandedArea(Vector2 expand) {
		// The components are truncated rather than rounded.
		return GetExpandedArea ((int)expand.x, (int)expand.y);
	}

	public FreeArea GetNeighborings() {
		return new FreeArea (GetNeighboringPositions ());
	}

	public bool IsStorage() {
		return (x == Storage.x && y == Storage.y && width == Storage.width && height == Storage.height);
	}

	/// <summary>
	/// Visits the cells just outside each side but not the four diagonal corners: top and bottom
	/// rows first, then the left and right columns. A 1x1 rect gives four cells.
	/// </summary>
	public void EachNeighboringPositions(Action<Vector2> action) {
		for (int x = this.x; x < this.x + this.width; x++) {
			action.Invoke (new Vector2(x, this.y - 1));
			action.Invoke (new Vector2(x, this.y + this.height));
		}
		for (int y = this.y; y < this.y + this.height; y++) {
			action.Invoke (new Vector2(this.x - 1, y));
			action.Invoke (new Vector2(this.x + this.width, y));
		}
	}

	// 端っこにいるブロックをそれぞれの方向に拡張したブロック群
	public IEnumerable<Vector2> GetNeighboringPositions() {
		// Yields the same cells in the same order as EachNeighboringPositions, but lazily.
		for (int x = this.x; x < this.x + this.width; x++) {
			yield return new Vector2 (x, this.y - 1);
			yield return new Vector2 (x, this.y + this.height);
		}
		for (int y = this.y; y < this.y + this.height; y++) {
			yield return new Vector2 (this.x - 1, y);
			yield return new Vector2 (this.x + this.width, y);
		}
	}

	// 端っこにいるブロック群
	public IEnumerable<Vector2> GetInnerEdge() {
		// Rows and columns are yielded separately, so corner cells appear twice, and a rect one
		// cell high or wide repeats its cells.
		for (int x = this.x; x < this.x+this.width; x++) {
			yield return new Vector2 (x, this.y);
			yield return new Vector2 (x, this.y + this.height - 1);
		}
		for (int y = this.y; y < this.y+this.height; y++) {
			yield return new Vector2 (this.x, y);
			yield return new Vector2 (this.x + this.width - 1, y);
		}
	}

	public IEnumerable<Vector2> GetOuterEdge() {
		// Gives the ring one cell outside the rect, diagonal corners included, unlike
		// GetNeighboringPositions.
		return this.GetExpandedArea (1).GetInnerEdge ();
	}

	public bool Contains(Vector2 pos) {
		// The far side is half-open, so a fractional pos such as x=2.5 falls inside a cell
		// starting at x=2 with width 1.
		return pos.x >= this.x && pos.x < this.x + this.width && pos.y >= this.y && pos.y < this.y + this.height;
	}

	public bool Contains(RectArea area) {
		// True when area lies wholly inside this rect, shared edges included.
		return this.x <= area.x && this.y <= area.y && this.maxX >= area.maxX && this.maxY >= area.maxY;
	}

	public float Distance(RectArea area) {
		// Compares centres, so rect(0,0,2,2) is measured from (1,1).
		var pos1 = new Vector2 (x + width / 2f, y + height / 2f);
		var pos2 = new Vector2 (area.x + area.width / 2f, area.y + area.height / 2f);
		return Vector2.Distance (pos1, pos2);
	}

	public static RectArea GetRandomArea(Vector2 shape, RectArea randomRange, IEnumerable<RectArea> inviolableAreaes) {
		int apower = 0;
		while (true) {
			int x = UnityEngine.Random.Range (randomRange.x, (int)(randomRange.x + randomRange.width - shape.x));
			int y = UnityEngine.Random.Range(randomRange.y, (int)(randomRange.y + randomRange.height - shape.y));
			var rect =  new RectArea (x, y, (int)shape.x, (int)shape.y);

			bool collided = false;

			// Any collision with an inviolable area rejects the candidate and a new position is
			// drawn.
			foreach (RectArea inviolableArea in inviolableAreaes) {
				if (President.Models.IAreaExtensions.IsCollided (inviolableArea, rect)) {
					collided = true;
					break;
				}
			}
			
			if (!collided) {
				return rect;
			}

			apower++;
			// After 200 tries that all collided, the last one is returned as it is.
			if (apower > 200) {
				var logger = new Logger ("RectArea");
				logger.Error ("Random Rect Create Failed");
				return rect;
			}
		}
	}

	public override string ToString() {
		return string.Format ("rect({0}, {1}, {2}, {3})", x, y, width, height);
	}

	/// <summary>
	/// Throws on an empty sequence through First. The first element is combined with itself once,
	/// which leaves it unchanged.
	/// </summary>
	public static RectArea Combine(IEnumerable<RectArea> areas) {
		var first = areas.First ();
		foreach (var area in areas) {
			first = first.Combine (area);
		}
		return first;
	}

	/// <summary>
	/// Returns the bounding box, so rect(0,0,1,1) and rect(3,2,1,1) give rect(0,0,4,3), which
	/// includes the empty cells between them.
	/// </summary>
	public RectArea Combine(RectArea area) {
		return RectArea.FromMinMax (
			Math.Min (x, area.x),
			Math.Min (y, area.y),
			Math.Max (maxX, area.maxX),
			Math.Max (maxY, area.maxY)
		);
	}

	// <impl of ObjSerializable>
	object IObjSerializable.Serialize(SerializationContext ctx) {
		// Written in x, y, width, height order, which the list branch of Deserialize reads back by
		// index.
		var list = new List<object>();
		list.Add (x);
		list.Add (y);
		list.Add (width);
		list.Add (height);
		return ObjSerializer.Serialize (list, ctx);
	}

	void IObjDeserializable.Deserialize(SerializationContext ctx, object o) {
		// Accepts either a keyed dictionary or the positional list. Any other shape leaves the
		// fields as they were.
		if (o is Dictionary<string, object>) {
			var info = o as Dictionary<string, object>;
			this.x = ObjSerializer.Deserialize<int> (info ["x"], ctx);
			this.y = ObjSerializer.Deserialize<int> (info ["y"], ctx);
			this.width = ObjSerializer.Deserialize<int> (info ["width"], ctx);
			this.height = ObjSerializer.Deserialize<int> (info ["height"], ctx);
		} else if (o is List<object>) {
			var list = ObjSerializer.Deserialize<List<int>>(o, ctx);
			this.x = list [0];
			this.y = list [1];
			this.width = list [2];
			this.height = list [3];
		}
	}

	IEnumerator IEnumerable.GetEnumerator () {
		return ((IEnumerable<Vector2>)this).GetEnumerator ();
	}

	/// <summary>
	/// Goes column-major, giving every y for one x before moving to the next x, for Count cells in
	/// total.
	/// </summary>
	IEnumerator<Vector2> IEnumerable<Vector2>.GetEnumerator () {
		for (int x = this.x; x < this.x + this.width; x++) {
			for (int y = this.y; y < this.y + this.height; y++) {
				yield return new Vector2 (x, y);
			}
		}
	}
	// </impl of ObjSerializable>

	public static object GetSchema() {
		// These keys match the ones the dictionary branch of Deserialize reads.
		var schema = new Dictionary<string, Type> ();
		schema.Add ("x", typeof(int));
		schema.Add ("y", typeof(int));
		schema.Add ("width", typeof(int));
		schema.Add ("height", typeof(int));
		return schema;
	}
}

}
