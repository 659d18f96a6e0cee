/*
 * Shows a visitor model inside the profile panel. SetVisitor destroys any previous visitor and
 * reparents the new one under the locator with an identity transform. VisitorLoadComplete then
 * positions the model, moves it to the GameUI layer and enters the idle state.
 */
using UnityEngine;
using President;
using President.Grid;
using President.Views;

[UnselectGrid]
public class PanelMyProfile : BasicPanel
{
	[SerializeField]
	private Transform m_visitorLocator;
	private Visitor m_visitor;
	
	public void SetVisitor(Visitor visitor)
	{
		if (m_visitor != null) {
			GameObject.Destroy(m_visitor.gameObject);
			m_visitor = null;
		}
		Transform trans = visitor.transform;
		trans.parent = m_visitorLocator;
		trans.localPosition = Vector3.zero;
		trans.localScale = Vector3.one;
		trans.localRotation = Quaternion.identity;
		
		m_visitor = visitor;
		
		// When modelObject is still null, finishing is left for a separate VisitorLoadComplete
		// call.
		if (m_visitor != null && m_visitor.modelObject != null) {
			VisitorLoadComplete();
		}
	}
	
	public void VisitorLoadComplete()
	{
		if (m_visitor && m_visitor.modelObject) {
			Transform trans = m_visitor.modelObject.transform;
			trans.localPosition = new Vector3(0.0f, 0.0f, -10.0f);
			trans.localScale = Vector3.one;
			
			m_visitor.gameObject.SetLayerRecursively(LayerManager.GameUI);
			
			m_visitor.stateManager.Enter<VisitorIdle>();
		}
	}
}
