/*
 * A draggable pie-menu button that opens the requirements popup on press and follows the pointer
 * while dragged. It raises hover commands when its moving part enters or leaves the sinkRadius
 * circle around sinkObject. Releasing while hovered runs the drag command. Otherwise LateUpdate
 * slides the part back to its default position.
 */
using UnityEngine;
using President.Binders;
using President.Models.Defs;
using President.ViewModels;

public class PieMenuItem : DragButton
{
	[SerializeField]
	protected string HoverInCommand;
	[SerializeField]
	protected string HoverOutCommand;
	/// <summary>
	/// Remembers whether the last move ended inside the sink, so the hover-in and hover-out
	/// commands fire only when this changes.
	/// </summary>
	private bool m_isHover = false;
	[SerializeField]
	protected Transform sinkObject;
	[SerializeField]
	protected float sinkRadius = 0.0f;
	[SerializeField]
	protected float holdTime;
	[SerializeField]
	protected float holdRadius;
	private bool m_descOpened = false;
	private PieMenuDescriptionPosition m_description;
	private Vector3 m_screenToWorldScale;

	protected override void Awake()
	{
		base.Awake();
		m_description = GetComponentInParent<PieMenuDescriptionPosition>();
		Camera uiCamera = President.SingletonBehaviour<President.Views.UICamera>.Instance.mainCamera.camera;
		// World size of one screen pixel on the UI camera, used to turn a screen-space drag into a
		// local offset.
		m_screenToWorldScale = uiCamera.ScreenToWorldPoint(Vector3.one) - uiCamera.ScreenToWorldPoint(Vector3.zero);
	}

	protected void OnEnable()
	{
		transform.localScale = Vector3.one;
		m_isDrag = false;
	}
	public override void OnPressed (Vector2 pos)
	{
		Singleton<SoundManager>.Instance.PlaySE("096_tap_compose");
		base.OnPressed (pos);
		OpenDesc();
		m_isHover = false;
	}
	public override void OnMove (Vector2 beginPosition, Vector2 position)
	{
		base.OnMove (beginPosition, position);
		if (!m_isDrag) {
			return;
		}
		m_moveSqr = (position - beginPosition).sqrMagnitude;
		// Dragging farther than holdRadius from the press point closes the popup; it is not
		// reopened until the next press.
		if (m_moveSqr > holdRadius*holdRadius && m_descOpened) {
			m_description.Close();
			m_descOpened = false;
		}
		// Only x and y are compared, so differences in z depth do not affect hovering.
		bool checkIsHover = (((Vector2)sinkObject.transform.position - (Vector2)Base.transform.position).sqrMagnitude < sinkRadius*sinkRadius);
		if (!m_isHover && checkIsHover) {
			m_isHover = true;
			gameObject.GetComponentInParents<BindingContext>().Invoke(HoverInCommand, gameObject);
		} else if (m_isHover && !checkIsHover) {
			m_isHover = false;
			gameObject.GetComponentInParents<BindingContext>().Invoke(HoverOutCommand, gameObject);
		}
		
		// e.g. a 100-pixel drag at 0.01 world units per pixel moves the part 1 unit from its
		// default position.
		Vector3 dragPos = Vector3.Scale(position - beginPosition, m_screenToWorldScale);
		Base.transform.localPosition = dragPos + DefaultLocalPosition;
	}
	private void OpenDesc()
	{
		BindingContext bindingContext = GetComponentInParent<BindingContext>();
		ProductItemViewModel viewModel = bindingContext.viewModel as ProductItemViewModel;
		if (viewModel != null) {
			m_description.Open (viewModel.needItems, viewModel.needCoins);
			m_descOpened = true;
		}
	}
	protected void LateUpdate()
	{
		if (m_isDrag) {
			return;
		}
		// Moves Time.deltaTime * ReturnDuration units per frame, so ReturnDuration acts as a
		// speed, not a duration.
		Base.transform.localPosition = Vector3.MoveTowards(Base.transform.localPosition, DefaultLocalPosition, Time.deltaTime * ReturnDuration);
	}
	public override void OnRelease (Vector2 pos)
	{
		// Flags are copied and cleared before any command runs, so invoked commands see the button
		// as idle.
		bool isDrag = m_isDrag;
		bool isHovered = m_isHover;
		m_isDrag = false;
		m_isHover = false;
		if (isDrag) {
			if (isHovered) {
				_DragCommand(pos);
			} else {
				gameObject.GetComponentInParents<BindingContext>().Invoke(HoverOutCommand, gameObject);
			}
		} else {
			_ResetPosition ();
		}
		// Restores the game UI hold range from m_gameUiSqr when it was left at int.MaxValue.
		if (GameUI.Instance.HoldRangeSqr == int.MaxValue) {
			GameUI.Instance.HoldRangeSqr = m_gameUiSqr;
		}
	}
}
