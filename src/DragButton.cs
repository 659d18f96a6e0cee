/*
 * Lets a button be slid from DefaultLocalPosition within DragRange and slides it back when no drag
 * is active. OnPressed saves and lifts the parent panel's hold range, OnMove moves the button and
 * fires DragCommand at full range, and OnRelease restores the saved range. A short, nearly still
 * press runs ClickCommand instead.
 */
using UnityEngine;
using President.Binders;
using Controls;

public class DragButton : ButtonBase
{
	private const int HoldFrame = 10;

	/// <summary>
	/// Panel hold range saved on press; also the squared movement limit for a click.
	/// </summary>
	protected int m_gameUiSqr;
	protected float m_moveSqr;
	protected int m_pressedFrame;
	protected bool m_isDrag;

	/// <summary>
	/// 戻り位置
	/// </summary>
	[SerializeField]
	protected Vector3 DefaultLocalPosition = Vector3.zero;

	/// <summary>
	/// ドラッグ可能位置
	/// </summary>
	[SerializeField]
	protected Vector2 DragRange = new Vector2(50, 0);

	[SerializeField]
	protected bool DisableDragRange;

	/// <summary>
	/// リリース時に位置を戻すか
	/// </summary>
	[SerializeField]
	protected bool ResetPosition;

	/// <summary>
	/// 戻り時間
	/// </summary>
	[SerializeField]
	protected float ReturnDuration = 0.5f;


	[SerializeField]
	protected bool EnableDragLimit;

	/// <summary>
	/// 制限をかける位置
	/// </summary>
	[SerializeField]
	protected Vector2 OverDragLimit = new Vector2(55, 15);

	/// <summary>
	/// クリック時のアクション名
	/// </summary>
	[SerializeField]
	protected string ClickCommand;

	/// <summary>
	/// 外側へドラッグした時のアクション名
	/// </summary>
	[SerializeField]
	protected string DragCommand;

	protected virtual void Awake()
	{
		if (!Base) Base = gameObject;
	}

	/// <summary>
	/// Each axis moves home by DragRange/ReturnDuration per second and snaps when closer than one
	/// step; DragRange (50,0) with ReturnDuration 0.5 gives 100 units per second on x.
	/// </summary>
	protected void LateUpdate()
	{
		if (m_isDrag) return;

		var delay = 
			Mathf.Abs(Base.transform.localPosition.x - DefaultLocalPosition.x);
		var vdelay = 
			Mathf.Abs(Base.transform.localPosition.y - DefaultLocalPosition.y);

		if (delay < float.Epsilon && vdelay < float.Epsilon) return;


		var pos = Base.transform.localPosition;
		var dir = DragRange * Time.deltaTime / ReturnDuration;
		var sign = Mathf.Sign(Base.transform.localPosition.x - DefaultLocalPosition.x);
		var vsign = Mathf.Sign(Base.transform.localPosition.y - DefaultLocalPosition.y);

		pos.x = delay < Mathf.Abs(dir.x)
			? DefaultLocalPosition.x
			: pos.x + Mathf.Abs(dir.x) * -sign
		;

		pos.y = vdelay < Mathf.Abs(dir.y)
			? DefaultLocalPosition.y
			: pos.y + Mathf.Abs(dir.y) * -vsign
		;

		Base.transform.localPosition = pos;
	}

	protected void OnDisable()
	{
		if (ResetPosition) _ResetPosition();
	}

	protected void _ResetPosition()
	{
		Base.transform.localPosition = DefaultLocalPosition;
	}

	protected override void SetButtonState(bool enable, bool pressed)
	{
		if (Style != null) Style.SetButtonState(gameObject, enable, pressed);
	}

	public override void OnPressed(Vector2 pos)
	{
		base.OnPressed(pos);

		m_isDrag = true;
		m_moveSqr = 0;
		m_pressedFrame = Time.frameCount;

		var parent = GetComponentInParent<PanelBase>();
		m_gameUiSqr = parent.HoldRangeSqr;
		// Stays at int.MaxValue during the drag; OnRelease writes the saved value back.
		parent.HoldRangeSqr = int.MaxValue;
	}

	public override void OnMove(Vector2 beginPosition, Vector2 position)
	{
		base.OnMove(beginPosition, position);

		if (!m_isDrag) return;

		m_moveSqr = (position - beginPosition).sqrMagnitude;

		var pos = Base.transform.localPosition - DefaultLocalPosition;
		var p = (Vector3)(position - beginPosition);

		if (!DisableDragRange)
		{
			// Each axis is clamped between 0 and its DragRange component, so a negative component
			// drags the other way; with DisableDragRange the offset is left as it was.
			pos.y = Mathf.Clamp(p.y, Mathf.Min(DragRange.y, 0), Mathf.Max(DragRange.y, 0));
			pos.x = Mathf.Clamp(p.x, Mathf.Min(DragRange.x, 0), Mathf.Max(DragRange.x, 0));
		}

		if (EnableDragLimit)
		{
			// Past OverDragLimit on either axis the drag ends and the panel's hold range becomes
			// 0, though this frame's position is still applied.
			if (Mathf.Abs(p.y) > OverDragLimit.y || Mathf.Abs(p.x) > OverDragLimit.x)
			{
				m_isDrag = false;
				var parent = GetComponentInParent<PanelBase>();
				parent.HoldRangeSqr = 0;

			}
		}

		Base.transform.localPosition = pos + DefaultLocalPosition;

		// Needs an exact match: dragging 80 right with DragRange (50,0) clamps to (50,0) and
		// fires.
		if (pos.x.Equals(DragRange.x) && pos.y.Equals(DragRange.y))
		{
			_DragCommand(position);
		}

	}

	protected void _DragCommand(Vector2 pos)
	{
		gameObject.GetComponentInParents<BindingContext>().Invoke(DragCommand, gameObject);
		// Clears m_isDrag, so later moves of the same press return early.
		OnRelease(pos);
	}

	public override void OnClick(GameObject sender)
	{
		base.OnClick(sender);

		if (m_moveSqr < m_gameUiSqr && Time.frameCount - m_pressedFrame < HoldFrame && !string.IsNullOrEmpty(ClickCommand))
		{
			gameObject.GetComponentInParents<BindingContext>().Invoke(ClickCommand, gameObject);
		}
	}

	public override void OnRelease(Vector2 pos)
	{
		base.OnRelease(pos);

		m_isDrag = false;

		var parent = GetComponentInParent<PanelBase>();
		parent.HoldRangeSqr = m_gameUiSqr;
	}
}
