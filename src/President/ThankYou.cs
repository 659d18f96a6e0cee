/*
 * Shows a thank-you panel above a visitor and drives its view model. Set binds or rebinds a
 * visitor and replays the pop-in animation, and LateUpdate keeps the panel over the visitor in UI
 * space. The view model's events send a thank-you, or change follow state through
 * UserRelationshipModel. m_request blocks a second follow or unfollow request until the first
 * one's callback arrives.
 */
using UnityEngine;
using President.Grid;
using President.Models;
using President.ViewModels;
using President.Views;
using President.Binders;

namespace President
{
	public class ThankYou : MonoBehaviour
	{
		ThankYouViewModel m_viewmodel;
		[SerializeField]
		BindingContext m_context;
		[SerializeField]
		FaceIcon m_face;
		[SerializeField]
		Animation m_anim;
		Visitor m_visitor;
		bool m_request = false;

		void LateUpdate()
		{
			if (m_viewmodel != null)
			{
				// When the visitor is gone the panel is hidden; Hide clears enableUI, so the
				// positioning below is skipped.
				if (m_visitor == null)
				{
					Hide();
				}
				if (m_viewmodel.enableUI)
				{
					// The anchor point is 35 units above the visitor in world space, projected
					// through the grid camera and back out through the UI camera, with z set to
					// 500.
					Vector2 posScreen = GridCamera.Instance.WorldToScreen(m_visitor.transform.position + Vector3.up * 35);
					Vector3 pos = UICamera.Instance.mainCamera.camera.ScreenToWorldPoint(posScreen);
					pos.z = 500;
					m_context.transform.position = pos;
				}
			}
		}

		public void Set(Visitor visitor)
		{
			// There are three cases. The first visitor creates the view model and subscribes its
			// events once. A different visitor reuses that view model through UpdateModel. The
			// same visitor only re-enables the UI.
			if (m_visitor == null)
			{
				m_visitor = visitor;
				m_viewmodel = new ThankYouViewModel(visitor);
				m_viewmodel.OnThankYou += OnThankYou;
				m_viewmodel.OnFollow += OnFollow;
				m_viewmodel.OnUnFollow += OnUnFollow;
				m_context.SetViewModel(m_viewmodel);
				// Scale is zeroed before each Play so the panel starts collapsed.
				m_anim.transform.localScale = Vector3.zero;
				m_anim.Play();
				m_face.Setup(visitor);
			}
			else if (m_visitor != visitor)
			{
				m_visitor = visitor;
				m_viewmodel.UpdateModel(visitor);
				m_anim.transform.localScale = Vector3.zero;
				m_anim.Play();
				m_face.Setup(visitor);
				m_viewmodel.SetDirty();
			}
			else
			{
				m_viewmodel.enableUI = true;
				m_anim.transform.localScale = Vector3.zero;
				m_anim.Play();
				m_viewmodel.SetDirty();
			}
		}

		public void Hide()
		{
			if (m_viewmodel != null)
			{
				m_request = false;
				m_viewmodel.enableUI = false;
				m_viewmodel.SetDirty();
			}
		}

		public void OnEnable()
		{
			if (m_viewmodel != null)
			{
				m_context.SetViewModel(m_viewmodel);
			}
		}

		public void OnDisable()
		{
			if (m_viewmodel != null)
			{
				m_request = false;
				// Disabling unbinds the view model and clears the pending-request flag; OnEnable
				// rebinds the same view model.
				m_context.SetViewModel(null);
			}
		}

		public void OnThankYou()
		{
			// The flag is set on the visitor's model and the panel hidden before the thank-you
			// request is sent.
			m_visitor.model.sendThankYou = true;
			Hide();
			Core.SocialThankYouExtensions.VisitorThankYou(Session.current.user, m_visitor.model.id);
		}
		public void OnFollow()
		{
			if (!m_request)
			{
				m_request = true;
				Models.UserRelationshipModel.SetFollow(m_visitor.model.id, true, (model) =>
				{
					m_request = false;
					m_visitor.model.isFollow = true;
					m_viewmodel.SetDirty();
				});
			}
		}
		public void OnUnFollow()
		{
			if (!m_request)
			{
				m_request = true;
				Models.UserRelationshipModel.SetFollow(m_visitor.model.id, false, (model) =>
				{
					m_request = false;
					m_visitor.model.isFollow = false;
					m_viewmodel.SetDirty();
				});
			}
		}
		public void OnUpdateFollowStatus()
		{
			m_viewmodel.SetDirty();
		}
	}
}
