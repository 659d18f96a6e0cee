/*
 * Manages a pool of five spotlight masks and one shared grayout sprite. Plot activates the mask in
 * a slot and shows the grayout, and Move animates a slot toward a new instruction. Clear hides
 * every mask and the grayout at once. ClearAnimation and KeepGrayOutUnSpot play UnFocus on the
 * active masks and hide them after coroutine delays; ClearAnimation also fades the grayout out.
 * Coroutines are started by name so Plot and Clear can stop a pending KeepGrayOutUnSpotAnime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using President.Grid;
using President.Models;
using President.Views;


using President.Tutorial.Defs;


namespace President.Tutorial {
	public class SpotlightController : MonoBehaviour {

		[SerializeField] private Spotlight m_maskPrefab;
		[SerializeField] private tk2dBaseSprite m_grayout;
		
		List<Spotlight> m_instances = new List< Spotlight >();
		
		public  float  zOffset { get { return m_grayout.transform.position.z; } }

		void  Awake()
		{
			// Slots run from 0 to 4; Move and Plot index this list directly, so any other slot
			// throws.
			for (int i=0; i<5; ++i)
			{
				Spotlight mask = GameObject.Instantiate(m_maskPrefab) as Spotlight;
				mask.gameObject.SetActive(false);
				m_instances.Add(mask);
			}			
			
			m_grayout.gameObject.SetActive(false);
		}
		
		public void  Move(SpotlightInstruction inst, float duration, int slot)
		{
			m_instances[slot].Move(inst, duration);
		}
		
		public void  Plot(SpotlightInstruction inst, int slot)
		{
			// Cancels a pending KeepGrayOutUnSpotAnime so it cannot hide the mask being plotted.
			StopCoroutine("KeepGrayOutUnSpotAnime");
			Spotlight mask = m_instances[slot];
			mask.gameObject.SetActive(true);
			mask.Setup(inst);
			m_grayout.gameObject.SetActive(true);
		}
		
		public void  Clear()
        {
			StopCoroutine("KeepGrayOutUnSpotAnime");
			// Unspotlight turns the grayout back on, so it is switched off after that call.
			Unspotlight();
            m_grayout.gameObject.SetActive(false);
        }

		public void KeepGrayOutUnSpot()
		{
			foreach (Spotlight mask in m_instances)
			{
				if (mask.gameObject.activeSelf == true)
				{
					mask.gameObject.GetComponent<Animator>().Play("UnFocus");
					// Starts one coroutine for each active mask; each one hides all masks after
					// 0.5 s.
					StartCoroutine("KeepGrayOutUnSpotAnime");
				}
			}
		}

		public void  ClearAnimation()
		{
			int count = 0;

			foreach (Spotlight mask in m_instances)
			{
				if (mask.gameObject.activeSelf == true)
				{
					mask.gameObject.GetComponent<Animator> ().Play ("UnFocus");

					// With active masks, the grayout fade waits 0.3 s so UnFocus plays first; with
					// none active, it fades at once.
					StartCoroutine("StartUnSpotAnimation", true);
					count++;
				}
			}

			if (count == 0)
			{
				StartCoroutine("StartUnSpotAnimation", false);
			}
			
		}

		IEnumerator StartUnSpotAnimation(bool delayGrayout)
		{
			if ( delayGrayout )
				yield return new WaitForSeconds(0.3f);

			m_grayout.gameObject.GetComponent<Animator> ().Play ("ClearGray");
			
			yield return new WaitForSeconds(0.5f);

			Unspotlight();
			m_grayout.gameObject.SetActive(false);
		}

        IEnumerator KeepGrayOutUnSpotAnime()
        {
            yield return new WaitForSeconds(0.5f);

            Unspotlight();
        }

		public void  Unspotlight()
		{
			foreach (Spotlight mask in m_instances)
			{                
				mask.gameObject.SetActive(false);
			}
            // Leaves the grayout active; callers that want it gone switch it off afterwards.
            m_grayout.gameObject.SetActive(true);
        }

		void Start()
		{
			// Aligns with the panel manager and anchors the grayout to the UI camera.
			transform.position = SingletonBehaviour<PanelManager>.Instance.transform.position;
			tk2dCameraAnchor anchor = m_grayout.GetComponent<tk2dCameraAnchor>();
			anchor.AnchorCamera = SingletonBehaviour<UICamera>.Instance.mainCamera.camera;
			anchor.ForceUpdateTransform();
        }
    }
}
