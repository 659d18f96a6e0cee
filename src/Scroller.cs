/*
 * Lays out child GameObjects end to end along one axis under ScrollTarget, and moves ScrollTarget
 * by drag input with inertia and a spring back inside the BoxCollider's box. Add places each item
 * after the running ScrollSize. ResetSize turns the larger of ScrollSize and CapacitySize,
 * together with the collider box, into resting bounds m_min/m_max and wider damper bounds
 * m_minD/m_maxD; Reset also moves ScrollTarget to its start. OnScrolling turns each drag step into
 * m_speed, and Update applies it, clamps, springs back and decays it. ScaleScroller re-lays out
 * the items and brings a given one into view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using President;
 using President.Views;
using UnityEngine;

/// <summary>
/// The required BoxCollider's size and center are the visible window from which every bound and
/// start position is computed.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class Scroller : ScrollControl 
{
	public GameObject ScrollTarget;
	/// <summary>
	/// World-space point of the previous drag step; OnScrolling's delta against it becomes m_speed.
	/// </summary>
	public Vector3 LastPosition;
	/// <summary>
	/// Running total of item sizes along the axis, grown by Add; it is also the offset where the
	/// next item goes.
	/// </summary>
	public float ScrollSize;
	/// <summary>
	/// Floor on content length: bounds use the larger of this and ScrollSize, so a short list can
	/// still be given scroll room.
	/// </summary>
	public float CapacitySize;
	/// <summary>
	/// Zero makes Reset compute the start; any other value is written to ScrollTarget's local x.
	/// </summary>
	public float DefaultPos;
	public bool Vartical;
	public bool Centering;
	public bool Reverse;
	/// <summary>
	/// When set, Update enables only items whose world x lies between the scroller's x plus
	/// activeLimitterXmin and plus activeLimitterXmax.
	/// </summary>
	public bool isUseActiveLimitterX;
	public float activeLimitterXmin;
	public float activeLimitterXmax; 
	protected List<ScrollData> Objects = new List<ScrollData>();
	/// <summary>
	/// Extra travel allowed past each resting bound while dragging before Update springs back.
	/// </summary>
	public float DamperSize = 50;

	/// <summary>
	/// Starts as an empty delegate so Update can invoke it without a null check.
	/// </summary>
	private Action onScrollEnd = () => {}; 
	public event Action OnScrollEnd
	{
		add { onScrollEnd += value; }
		remove { onScrollEnd -= value; }
	}
	public event Action OnStartScroll;
	public event Action OnEndScroll;
	/// <summary>
	/// Per-frame displacement along the axis; Update subtracts it, so positive values move
	/// ScrollTarget toward lower coordinates.
	/// </summary>
	protected float m_speed;
	protected float m_min;
	protected float m_minD;
	protected float m_max;
	protected float m_maxD;
	/// <summary>
	/// Lets OnScrollEnd fire once per drag; set in OnScrollStart, cleared after firing.
	/// </summary>
	private bool m_enableScrollEvent;

	/// <summary>
	/// Consecutive zero-movement drag steps while scrolling.
	/// </summary>
	private int m_stopFrame;

	public int ObjectCount
	{
		get { return Objects.Count; }
	}
	
	public float ContentSize
	{
		get { return Mathf.Abs(m_max-m_min); }
	}
	
	public IEnumerable<GameObject> GetObjects()
	{
		return Objects.Select(o=>o.obj);
	}
	
	public int FindIndex(Predicate<ScrollData> match)
	{
		return Objects.FindIndex(match);
	}
	
	/// <summary>
	/// Zeroing the sizes and DefaultPos before Reset returns ScrollTarget to the computed start and
	/// collapses the bounds.
	/// </summary>
	public void Clear()
	{
		foreach( var data in Objects )
		{
			DestroyObject(data.obj);
		}
		Objects.Clear();
		ScrollSize = 0f;
		CapacitySize = 0f;
		DefaultPos = 0f;
		Reset();
	}

	/// <summary>
	/// Items with an IScrollHandler are handed to its Discard instead of being destroyed here.
	/// </summary>
	void DestroyObject(GameObject go)
	{
		var scrollHandler = go.GetComponent(typeof(IScrollHandler)) as IScrollHandler;
		
		if( scrollHandler != null )
		{
			scrollHandler.Discard();
		}
		else
		{
			Destroy(go);	
		}
	}

	/// <summary>
	/// Packs the items again in list order from zero, preferring a ScrollObject's nonzero GetSize
	/// over the stored size; only bounds are recomputed, so the scroll position is kept.
	/// </summary>
	public void Reposition()
	{
		ScrollSize = 0f;
		foreach( var data in Objects )
		{
			var scrollObj = data.obj.GetComponent<ScrollObject>();
			if(scrollObj)
			{
				if(!scrollObj.GetSize().Equals(0f))
				{
					Add(data.obj, scrollObj.GetSize(), data.offset);
					continue;
				}
			}

			Add(data.obj, data.size, data.offset);
		}
		ResetSize();
	}
	
	/// <summary>
	/// Example, vertical without Centering: a collider 10 high centred at 0 puts ScrollTarget at y
	/// 5, the top edge, so the first item, placed below local y 0, starts flush with the top.
	/// </summary>
	public void Reset()
	{
		var col = GetComponent<BoxCollider>();
		var s = Mathf.Max(ScrollSize, CapacitySize);
		
		var pos = ScrollTarget.transform.localPosition;
		if( DefaultPos.Equals(0f) )
		{
			if(Vartical)
			{
				if(Centering)
				{
					pos.y = (Mathf.Min(col.size.y/2f, (s-col.size.y)) ) / 2f + col.center.y;
				}
				else
				{
					pos.y = col.size.y / 2f + col.center.y;
				}
			}
			else
			{
				if(Centering)
				{
					pos.x = -(Mathf.Min(col.size.x/2f, (s-col.size.x)) ) / 2f + col.center.x;
				}
				else
				{
					pos.x = -col.size.x / 2f + col.center.x;
				}
			}
			ScrollTarget.transform.localPosition = pos;
		}
		else
		{
			// A nonzero DefaultPos is applied to x on either axis.
			pos.x = DefaultPos;
			ScrollTarget.transform.localPosition = pos;
		}
		m_speed = 0f;
		ResetSize();
	}
	
	/// <summary>
	/// Example, vertical without Reverse or Centering: a collider 10 high at centre 0, content 25
	/// and DamperSize 50 give m_min 5, m_max 20, m_minD -45 and m_maxD 70.
	/// </summary>
	public void ResetSize()
	{
		var col = GetComponent<BoxCollider>();
		var contentSize = Mathf.Max(ScrollSize, CapacitySize);

		var damper = DamperSize;
		
		if(Vartical)
		{
			if(!Reverse)
			{
				m_minD = col.size.y/2f + col.center.y - damper - (Centering? col.size.y / 2f : 0f);
				m_maxD = m_minD + Mathf.Max(0f, contentSize - col.size.y) + (damper * 2f) + (Centering? contentSize : 0f);
				m_min = col.size.y/2f + col.center.y - (Centering? col.size.y / 2f : 0f);
				m_max = m_min + Mathf.Max(0f, contentSize - col.size.y) + (Centering? contentSize : 0f);
			}
			else
			{
				// Reverse stacks items upward, so the range mirrors: m_max is the resting start
				// and m_min lies the overflow below it.
				m_maxD = -col.size.y/2f - col.center.y + damper + (Centering? col.size.y / 2f : 0f);
				m_minD = m_maxD - Mathf.Max(0f, contentSize - col.size.y) - (damper * 2f) - (Centering? contentSize : 0f);
				m_max = -col.size.y/2f - col.center.y + (Centering? col.size.y / 2f : 0f);
				m_min = m_max - Mathf.Max(0f, contentSize - col.size.y) - (Centering ? contentSize : 0f);
			}
		}
		else
		{
			// Horizontal items run toward +x, so the start is m_max at the collider's left edge
			// and scrolling moves toward m_min.
			m_maxD = -col.size.x/2f + col.center.x + damper + (Centering? col.size.x / 2f : 0f);
			m_minD = m_maxD - Mathf.Max(0f, contentSize - col.size.x) - (damper * 2f) - (Centering? contentSize : 0f);
			m_max = -col.size.x/2f + col.center.x + (Centering ? col.size.x / 2f : 0f);
			m_min = m_max - Mathf.Max(0f, contentSize - col.size.x) - (Centering ? contentSize : 0f);
		}
	}
	
	public T AddObject<T>(GameObject setObj, float size, Vector3 offset) where T : Component
	{
		var obj = AddObject(setObj, size, offset);
		return obj.GetComponent<T>();
	}

	public GameObject AddObject(GameObject setobj, float size, Vector3 offset)
	{
		var obj = Instantiate(setobj, ScrollTarget.transform.position, Quaternion.identity);
		return AddClonedObject(obj, size, offset);
	}
	
	public GameObject AddClonedObject(GameObject obj, float size, Vector3 offset)
	{
		obj.SetActiveWeak(true);
		// Assigning parent keeps the world scale, which changes localScale, so the prefab's local
		// scale is restored afterwards.
		var scale = obj.transform.localScale;
		obj.transform.parent = ScrollTarget.transform;
		obj.transform.localScale = scale;
		Objects.Add(new ScrollData(obj, size, offset));
		Add(obj, size, offset);
		Reset();
		return obj;
	}

	/// <summary>
	/// As AddObject, but the scroll position stays where it is; only the bounds are recomputed.
	/// </summary>
	public GameObject AddObjectWithoutResetPosition(GameObject setobj, float size, Vector3 offset)
	{
		var obj = Instantiate(setobj, ScrollTarget.transform.position, Quaternion.identity);
		return AddClonedObjectWithoutResetPosition(obj, size, offset);
	}

	public GameObject AddClonedObjectWithoutResetPosition(GameObject obj, float size, Vector3 offset)
	{
		obj.SetActiveWeak(true);
		var scale = obj.transform.localScale;
		obj.transform.parent = ScrollTarget.transform;
		obj.transform.localScale = scale;
		Objects.Add(new ScrollData(obj, size, offset));
		Add(obj, size, offset);
		ResetSize();
		return obj;
	}

	public void Freeze()
	{
		foreach (var getObject in GetObjects())
		{
			var content = getObject.GetComponent<DynamicScrollContent>();
			if (content)
			{
				content.Freeze();
			}
		}
	}

	/// <summary>
	/// Disposes of every item but, unlike Clear, leaves Objects, sizes and position as they are.
	/// </summary>
	public void Discard()
	{
		foreach( var obj in GetObjects() )
		{
			DestroyObject( obj );
		}
	}

	public void SetDefaultPos(float pos, float size)
	{
		DefaultPos = pos;
		CapacitySize = size;
		Reset();
	}
	
	/// <summary>
	/// Example, vertical: items of size 4 then 6 land at y -2 and -7 and leave ScrollSize at 10;
	/// Reverse flips the sign.
	/// </summary>
	private void Add(GameObject obj, float size, Vector3 offset)
	{
		var pos = Vector3.zero;
		if(Vartical)
		{
			pos.y -= (ScrollSize+(size/2f)) * (Reverse? -1 : 1);
		}
		else
		{
			pos.x += (ScrollSize+(size/2f)) * (Reverse? -1 : 1);
		}
		obj.transform.localPosition = pos + offset;
		ScrollSize += size;
	}
	
	public void RemoveObject(GameObject obj)
	{
		// Removes every entry for obj, duplicates included, then packs the remaining items.
		Objects.RemoveAll(d=>d.obj == obj);
		DestroyObject(obj);
		Reposition();
	}
	public bool scrolling { get; private set; }

	/// <summary>
	/// Converting through the UI camera keeps drag deltas in world units, matching ScrollTarget's
	/// movement.
	/// </summary>
	public override void OnScrollStart(Vector2 beginPosition)
	{
		LastPosition = DisplayManager.Instance.UICamera.ScreenToWorldPoint(beginPosition);
		scrolling = false;
		m_enableScrollEvent = true;
		m_stopFrame = 0;
	}

	public override void OnScrolling(Vector2 beginPosition, Vector2 position)
	{
		Vector3 p = DisplayManager.Instance.UICamera.ScreenToWorldPoint(position);
		var diff = (Vector2)(LastPosition - p);
		m_speed = !Vartical ? diff.x : diff.y;
		 
		if (Math.Abs(m_speed) > float.Epsilon)
		{
			if (!scrolling)
			{
				StartScroll();
				scrolling = true; 
			}
			m_stopFrame = 0;
		}
		else if (Math.Abs(m_speed) < float.Epsilon)
		{
			if (scrolling)
			{
				m_stopFrame++;
				if (m_stopFrame > 30)
				{
					EndScroll();
					scrolling = false;
					m_stopFrame = 0;
				}
			} 
		}
		
		LastPosition = p;
	}


	private void StartScroll()
	{
		OnStartScroll.SafeInvoke();

		foreach (var o in Objects)
		{
			var scrollObject = o.obj.GetComponent<ScrollObject>();
			if (scrollObject != null)
				scrollObject.ScrollStart();
		}
	}

	private void EndScroll()
	{ 
		OnEndScroll.SafeInvoke();

		foreach (var o in Objects)
		{
			var scrollObject = o.obj.GetComponent<ScrollObject>();
			if (scrollObject != null)
				scrollObject.ScrollFinish();
		}
	}

	public override void OnScrollFinish(Vector2 beginPosition, Vector2 position)
	{ 
		EndScroll();
	}

	/// <summary>
	/// Sets the raw coordinate without clamping or clearing m_speed.
	/// </summary>
	public void ScrollToTop()
	{
		var pos = !Reverse? 0f : -Mathf.Max(ScrollSize, CapacitySize);
		if(Vartical)
			ScrollTarget.transform.SetLocalY(pos);
		else 
			ScrollTarget.transform.SetLocalX(pos);
	}

	/// <summary>
	/// Negating the item's local position puts its pivot at the origin of ScrollTarget's parent
	/// space; an out-of-range index throws ArgumentOutOfRangeException.
	/// </summary>
	public override void ScrollTo(int index, bool immediate)
	{
		if(Vartical)
			ScrollTarget.transform.SetLocalY(-Objects[index].obj.transform.localPosition.y);
		else
			ScrollTarget.transform.SetLocalX(-Objects[index].obj.transform.localPosition.x);
		m_speed = 0f;
	}
	
	public void StopScroll()
	{
		m_speed = 0f;
	}
	
	public Vector3 ScrollPosition
	{
		get { return ScrollTarget.transform.localPosition; }
		set { ScrollTarget.transform.localPosition = value; }
	}

	
	/// <summary>
	/// Centering always counts as scrollable; otherwise only ScrollSize, not CapacitySize, is
	/// compared with the window length.
	/// </summary>
	public bool IsScrollableSize()
	{
		if( Centering ) return true;
		
		BoxCollider col = GetComponent<BoxCollider>();
		return (ScrollSize - (Vartical ? col.size.y : col.size.x)) > 0f;
	}

	protected virtual void Start()
	{
		Reset();
	}
	
	public abstract class ScrollObject : MonoBehaviour
	{
		public abstract void ScrollStart();
		public abstract void ScrollFinish();
		public abstract void Scrolling();
		public virtual float GetSize()
		{
			return 0f;
		}
	}
	
	public class ScrollData
	{
		public GameObject obj;
		public float size;
		public Vector3 offset;
	
		public ScrollData(GameObject obj, float size, Vector3 offset)
		{
			this.obj = obj;
			this.size = size;
			this.offset = offset;
		}
	}

	public float ScrollPositionClamp(float pos, float margin = 0)
	{
		return Mathf.Clamp (pos, m_min - margin, m_max + margin);
	}
	
	// Update is called once per frame
	protected virtual void Update () 
	{ 
		var pos = ScrollTarget.transform.localPosition;
		var checkPosition = false;

		if( Vartical )
		{
			pos.y -= m_speed;
			pos.y = Mathf.Max(m_minD, Mathf.Min(m_maxD, pos.y));
			
			// Past a resting bound the speed becomes half the overshoot, which pulls back.
			// Example: m_max 20 and y 30 give speed 5, decayed to 4.5 below, so y is 25.5 next
			// frame.
			if( pos.y > m_max )
			{
				m_speed = (pos.y - m_max) / 2f;
				// The end overrun here, m_max vertically and m_min horizontally, is the same last
				// end that IsPositionNearLast checks.
				checkPosition = true;
			} else if( pos.y < m_min )
			{
				m_speed = (pos.y - m_min) / 2f;
			}
		}
		else
		{
			pos.x -= m_speed;
			pos.x = Mathf.Max(m_minD, Mathf.Min(m_maxD, pos.x));
			
			if( pos.x > m_max )
			{
				m_speed = (pos.x - m_max) / 2f;
			}else if( pos.x < m_min )
			{
				m_speed = (pos.x - m_min) / 2f;
				checkPosition = true;
			}
		}
		
		ScrollTarget.transform.UpdateLocalPosition(pos);
		
		// Shrinking the speed by a tenth each frame gives the glide after release.
		m_speed *= 0.9f;
		
		if( checkPosition && m_enableScrollEvent )
		{
			onScrollEnd();
			m_enableScrollEvent = false;
		}
		
		if (isUseActiveLimitterX) {
			var posx = transform.position.x + activeLimitterXmin;
			var limitter = transform.position.x + activeLimitterXmax;
			foreach (var data in Objects) {
				var x = data.obj.transform.position.x;

				// The comparison is strict, so an item exactly on a limit is deactivated.
				var result = (posx < x && x < limitter);
				if (data.obj.activeSelf != result) {
					data.obj.SetActive (result);
				}
			}
		}
	}



	protected void OnDrawGizmos () {
		if (!isUseActiveLimitterX)
			return;
		
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position + (Vector3.right * activeLimitterXmin), transform.position + ((Vector3.right * activeLimitterXmax)));
	}


	public bool IsPositionNearLast (float margin = 0)
	{
		var posx = Vartical ? ScrollPosition.y : ScrollPosition.x;

		return Mathf.Abs (posx - (Vartical ? m_max : m_min)) <= margin;
	}
}

/// <summary>
/// A Scroller whose items change size as they open (BattleTab); Scroll lays them out again and
/// keeps the given item in view.
/// </summary>
public class ScaleScroller : Scroller
{
	/// <summary>
	/// Shifts ScrollTarget by the least amount that puts the item's extent, taken from GetSize,
	/// inside the collider box, treating ScrollTarget's parent space as the collider's space; the
	/// result is then clamped to the resting bounds.
	/// </summary>
	public void Scroll(ScrollObject item)
	{
		Reposition();
		var col = GetComponent<BoxCollider>();
		var pos = ScrollTarget.transform.localPosition;
		var local = item.transform.localPosition;
		var half = item.GetSize() / 2f;
		if (Vartical)
		{
			var high = pos.y + local.y + half;
			var low = pos.y + local.y - half;
			var viewHigh = col.center.y + col.size.y / 2f;
			var viewLow = col.center.y - col.size.y / 2f;
			// Example: a window from -5 to 5 and an item spanning -9 to -5 move up by 4, to -5 to
			// -1. For an item taller than the window the top check runs last and wins.
			if (low < viewLow) pos.y += viewLow - low;
			if (high > viewHigh) pos.y -= high - viewHigh;
			pos.y = ScrollPositionClamp(pos.y);
		}
		else
		{
			var high = pos.x + local.x + half;
			var low = pos.x + local.x - half;
			var viewHigh = col.center.x + col.size.x / 2f;
			var viewLow = col.center.x - col.size.x / 2f;
			// The order is swapped here, so the left edge wins for an item wider than the window.
			if (high > viewHigh) pos.x -= high - viewHigh;
			if (low < viewLow) pos.x += viewLow - low;
			pos.x = ScrollPositionClamp(pos.x);
		}
		ScrollTarget.transform.localPosition = pos;
	}
}
