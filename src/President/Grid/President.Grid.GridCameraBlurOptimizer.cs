/*
 * Once the blur reaches full strength, routes the grid camera's output into a texture shown on a
 * plane, then disables the camera a frame later so the plane keeps showing the last rendered
 * image. Update starts Enable or Disable as blur.amount crosses 1, but does nothing while
 * m_toggling is set. Renderer hooks are locked while frozen and unlocked again in Disable.
 */
using UnityEngine;
using System.Collections;
using President;
using System.Collections.Generic;


using President.Models;
using President.Grid;
using President.Views;
using Core;

namespace President.Grid{
	public class GridCameraBlurOptimizer : MonoBehaviour {
		
		[SerializeField]
		GameObject 	m_plane;
		
		Material	m_mat;
		bool		m_toggling = false;
		bool 		shouldEnable => SingletonBehaviour<GridCamera>.Instance.blur.amount >= 1;
		RenderTexture	m_texture;
		
		bool m_enabled = false;
		
		void Awake(){
			m_mat = new Material( Shader.Find("Unlit/Texture") );
		}
		
		void Update(){
			if( m_toggling ){
				return;
			}
			if( !m_enabled && shouldEnable ){
				StartCoroutine( Enable() );
			}
			else if( m_enabled && !shouldEnable ){
				StartCoroutine( Disable() );
			}
		}
		
		public int width => Screen.width;
		public int height => Screen.height;
		
		#region enable coroutine
		IEnumerator Enable(){
			SingletonBehaviour<RendererHookManager>.Instance.Lock();
			m_toggling = true;
			
			// A temporary texture is allocated only when the camera has no target. Otherwise the
			// existing target is shown and m_texture stays null, so Disable neither releases nor
			// detaches a texture this class did not create.
			if( SingletonBehaviour<GridCamera>.Instance.camera.targetTexture == null ){
				m_texture = RenderTexture.GetTemporary(width,height,0,RenderTextureFormat.ARGB32);
				SingletonBehaviour<GridCamera>.Instance.camera.targetTexture = m_texture;
				m_mat.mainTexture = m_texture;
			}
			else{
				m_texture = null;
				m_mat.mainTexture = SingletonBehaviour<GridCamera>.Instance.camera.targetTexture;
			}
			
			m_plane.GetComponent<MeshRenderer>().sharedMaterial = m_mat;
			m_enabled = true;
			// Waits one frame so the camera renders into the texture once before it is switched
			// off.
			yield return 1;
			SingletonBehaviour<GridCamera>.Instance.camera.enabled = false;
			m_toggling = false;
		}
		#endregion
		
		#region disable coroutine
		IEnumerator Disable(){
			SingletonBehaviour<RendererHookManager>.Instance.Unlock();
			if( m_texture != null ){
				RenderTexture.ReleaseTemporary( m_texture );
				SingletonBehaviour<GridCamera>.Instance.camera.targetTexture = null;
				m_texture = null;
			}
			SingletonBehaviour<GridCamera>.Instance.camera.enabled = true;
			m_enabled = false;
			yield break;
		}
		#endregion
		
		void OnPreRender(){
			if( m_enabled ){
				// Stretches the plane horizontally to the camera aspect; for example, 16:9 gives
				// an x scale of about 1.78.
				m_plane.transform.localScale = new Vector3( camera.aspect, 1, 1 );
			}
		}
	}
}
