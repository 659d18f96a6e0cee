/*
 * Shows a capsule that spins about its vertical axis at 30 degrees per second until Open runs as a
 * coroutine. Open fires the opening animation and spawns a reward item on the UI that grows over
 * 0.5 seconds. It waits 2.5 seconds in all, shrinks the item over 1 second and destroys it when
 * the shrink ends, 3.5 seconds after opening. While open, Update keeps the capsule unrotated and
 * moves the item to the capsule's screen position every frame.
 */
using UnityEngine;
using System;
using System.Collections;
using President.Models;

namespace President.Grid
{
	public class VisitorCapsule : MonoBehaviour
	{
		Boolean isOpen = false;
		Single rotY = 0;
		Animator animator;
		VisitorCapsuleInsideItem item;

		private void Awake()
		{
			this.animator = this.GetComponent<Animator>();
		}

		public IEnumerator Open(President.Models.Reward reward)
		{
			isOpen = true;
			this.animator.SetTrigger("OnOpen");

			item = ((GameObject)Instantiate(Resources.Load("UI/PresentInsideItem"))).GetComponent<VisitorCapsuleInsideItem>();
			item.Setup(reward);
			item.transform.parent = GameUI.Instance.transform;
			// Starts at zero scale so the iTween grow is the first thing shown.
			item.transform.localScale = Vector3.zero;

			Singleton<SoundManager>.Instance.PlaySE("056_e_build_ex");
			iTween.ScaleTo(item.gameObject, iTween.Hash("scale", Vector3.one,
														"time", 0.5f,
														"easetype", iTween.EaseType.easeOutBack,
														"oncomplete", "OnCompleteLightAppear"));
			yield return new WaitForSeconds(1.5f);
			yield return new WaitForSeconds(1.0f);
			iTween.ScaleTo(item.gameObject, iTween.Hash("scale", Vector3.zero,
														"time", 1.0f,
														"easetype", iTween.EaseType.easeInBack));

			yield return new WaitForSeconds(1.0f);

			Destroy(item.gameObject);
		}

		private void Update()
		{
			if (isOpen == false) 
			{
				rotY += 30 * Time.deltaTime;
				transform.localRotation = Quaternion.Euler(0, rotY, 0);
			}
			else
			{
				transform.localRotation = Quaternion.identity;
				// Once the item is destroyed, Unity's null check makes this false and tracking
				// stops.
				if (item != null)
				{
					Vector2 screenPos = GridCamera.Instance.WorldToScreen(transform.position);
					Vector3 uiPos = President.Views.UICamera.Instance.mainCamera.camera.ScreenToWorldPoint((Vector3)screenPos);
					uiPos.z = 0;
					item.transform.position = uiPos;
				}
			}
		}

	}
}
