/*
 * Shows a character prefab described by a bound MobDef and drives its animation from a bound name.
 * A new prefab is loaded only when the definition's id differs from the current one. The
 * asynchronous callback instantiates it under this object, assigns a fixed animator controller
 * from Resources and plays the last requested animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President.Grid;
using President.Models.Defs;

namespace President.Binders
{
	public class MobBinder : Binder
	{
		#region SerializeField
		[SerializeField]
		protected string m_targetPath;
		[SerializeField]
		protected string m_targeetAnimationPath;

		#endregion
		#region Protected variable
		protected MobDef m_mobDef;
		protected string m_animation;
		protected GameObject m_mob;
		/// <summary>
		/// Definition of the latest load. The callback compares it by reference, so earlier
		/// requests that finish late are discarded.
		/// </summary>
		private MobDef m_loadingMob;
		#endregion
		#region MonoBehaviour
		#endregion
		#region Overrides to MonoBehaviourScript

		#endregion
		#region iBinder
		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
			yield return m_targeetAnimationPath;
		}
		
		public override void Refresh()
		{
			var mobDef = GetValue<MobDef>( m_targetPath );
			{
				// Ids are compared rather than references, so a different MobDef object with the
				// same id does not trigger a reload.
				if( mobDef != null && ( m_mobDef == null || mobDef.id != m_mobDef.id ) )
				{
					LoadMob( mobDef );
					m_mobDef = mobDef;
				}
			}
			
			var anim = GetValue<string>( m_targeetAnimationPath );
			{
				// Only null is skipped; an empty string that differs from the current name is
				// still cross-faded and stored.
				if( anim != null && anim != m_animation )
				{
					if( m_mob != null )
					{
						m_mob.GetComponent<Animator>().CrossFade( anim, 0.1f );
					}

					m_animation = anim;
				}
			}
		}
		
		public void LoadMob( MobDef def )
		{
			var location = AssetLocation.PrefabBundle( "MapCharacter", def.fileName );
			var requester = new AssetRequester();
			m_loadingMob = def;
			requester.OnUpdateHolder += ( holder ) =>
			{
				if( def != m_loadingMob )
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
				m_mob.GetComponent<Animator>().runtimeAnimatorController = Resources.Load( "MapCharacter/CB_CharaAnim" ) as RuntimeAnimatorController;
				m_mob.GetComponent<Animator>().Play( m_animation );
			};
			requester.asset = location;
		}

		#endregion
	}
}
