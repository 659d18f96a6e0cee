/*
 * Shows a map character prefab chosen by name and keeps its animation, local position and scale in
 * sync with bound values. Refresh loads a new prefab only when the name changes, cross-fades when
 * the animation name changes, and assigns position and scale on every call. Loading is
 * asynchronous, so the callback parents the new instance under this object and plays the last
 * requested animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President.Grid;
using President.Models.Defs;

namespace President.Binders
{
	public class MapCharacterBinder : Binder
	{
		#region SerializeField
		[SerializeField]
		protected string m_targetPath;
		[SerializeField]
		protected string m_targetAnimationPath;
		[SerializeField]
		protected string m_position;
		[SerializeField]
		protected string m_scale;
		#endregion
		#region Protected variable
		protected string m_prevMob;
		protected string m_prevAnimation;
		protected GameObject m_mob;
		/// <summary>
		/// Name of the most recent load request; callbacks for any other name are dropped, so only
		/// the latest prefab is shown.
		/// </summary>
		private string m_loadingMob;
		#endregion
		#region MonoBehaviour
		#endregion
		#region Overrides to MonoBehaviourScript
		
		#endregion
		#region iBinder
		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
			yield return m_targetAnimationPath;
		}
		
		public override void Refresh()
		{
			var mob = GetValue<string>( m_targetPath );
			{
				if( !string.IsNullOrEmpty( mob ) && mob != m_prevMob )
				{
					LoadMob( mob );
					m_prevMob = mob;		
				}
			}
			var anim = GetValue<string>( m_targetAnimationPath );
			{
				// Empty or unchanged names are ignored. The name is stored even when no instance
				// exists yet, so the load callback can play it.
				if( !string.IsNullOrEmpty( anim ) && anim != m_prevAnimation )
				{
					if( m_mob != null )
					{
						m_mob.GetComponent<Animator>().CrossFade( anim, 0.1f );
					}
					
					m_prevAnimation = anim;
				}
			}
			var position = GetValue<Vector3>( m_position );
			{
				transform.localPosition = position;
			}
			var scale = GetValue<Vector3>( m_scale );
			{
				transform.localScale = scale;
			}
		}
		
		public void LoadMob( string fileName )
		{
			var location = AssetLocation.PrefabBundle( "MapCharacter", fileName );
			var requester = new AssetRequester();
			m_loadingMob = fileName;
			requester.OnUpdateHolder += ( holder ) =>
			{
				if( fileName != m_loadingMob )
				{
					return;
				}
				
				if( holder.asset == null )
				{
					return;
				}
				
				if( m_mob != null )
				{
					Destroy( m_mob );
				}
				
				if( this == null )
				{
					return;
				}

				m_mob = Instantiate( holder.asset ) as GameObject;
				m_mob.transform.parent = transform;
				m_mob.transform.localPosition = Vector3.zero;
				m_mob.transform.localScale = Vector3.one;
				m_mob.transform.localRotation = Quaternion.identity;
				m_mob.SetLayerRecursively( LayerManager.GameUI );
				m_mob.GetComponent<Animator>().Play( m_prevAnimation );
			};
			requester.asset = location;
		}
		#endregion
	}
}
