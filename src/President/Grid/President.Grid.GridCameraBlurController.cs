/*
 * Fades the camera's Blur component in and out to follow the panel manager's NeedBlur flag. Update
 * compares that flag with m_blurEnabled and starts an iTween that drives m_currentAmount between 0
 * and 1. Blur size is that amount times m_targetSize. Turning blur off waits for the fade to
 * finish before disabling the component and the screen-effect blur.
 */
using UnityEngine;
using President;


using System.Linq;
using President.Models;
using President.Grid;
using President.Views;
namespace President.Grid{
	public class GridCameraBlurController : MonoBehaviour {
		float m_currentAmount = 0.0f;
		
		[SerializeField]
		float m_targetSize = 3.0f;
		[SerializeField]
		float m_enabledDuration = 0.2f;
		[SerializeField]
		float m_disableDuration = 0.2f;
		
		Blur m_blur;
		
		public float amount => m_currentAmount;
		public bool isEnabled => m_blur.enabled;
		bool	m_blurEnabled = false;
		
		void Awake(){
			m_blur = GetComponent<Blur>();
			m_blur.enabled = false;
		}
		
		bool ShouldEnable(){
			return SingletonBehaviour<PanelManager>.Instance.NeedBlur;
		}
		
		void Update(){
			// Applied before the state check, so the size trails the tween by one frame. For
			// example, amount 0.5 with target 3 gives size 1.5.
			m_blur.blurSize = m_currentAmount * m_targetSize;
			if( !m_blurEnabled && ShouldEnable() ){
				EnableBlur();
			}
			else if( m_blurEnabled && !ShouldEnable() ){
				DisableBlur();
			}
		}
		
		/// <summary>
		/// Invoked by name through iTween's onupdate callback.
		/// </summary>
		void UpdateAmount ( float value ){
			m_currentAmount = value;
		}
		
		void EnableBlur(){
			SingletonBehaviour<GridCamera>.Instance.ScreenEffect.SetUseBlur( true );
			m_blurEnabled = true;
			m_blur.enabled = true;
			// Stopping any running tween first lets a reversal start from the current amount
			// instead of competing with the old tween.
			iTween.Stop( gameObject );
			iTween.ValueTo( gameObject, iTween.Hash( "from", m_currentAmount, "to", 1,
			                                        "time", m_enabledDuration,
			                                        "onupdate", "UpdateAmount"
			                                        ) );
		}
		
		void DisableBlur(){
			m_blurEnabled = false;
			iTween.Stop( gameObject );
			iTween.ValueTo( gameObject, iTween.Hash( "from", m_currentAmount, "to", 0,
			                                        "time", m_disableDuration,
			                                        "onupdate", "UpdateAmount",
			                                        "oncomplete", "_DisableBlur" 
			                                        ) );
		}
		
		void _DisableBlur(){
			m_blur.enabled = false;
			SingletonBehaviour<GridCamera>.Instance.ScreenEffect.SetUseBlur( false );
		}
	}
}
