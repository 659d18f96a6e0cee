/*
 * Loads, caches and places background BG prefabs keyed by grid position, preloads area assets and
 * hands out ground-information providers. Present starts loads for neighbouring areas and waits
 * for SetupArea to produce the BG at (0,0). One frame later it releases the neighbour assets it
 * holds. Loads that finish after that are released at once through the released flag. _SetupArea
 * reuses a cached BG when the area id matches; otherwise it replaces the BG. It then moves the
 * BG's renderers under the shared render-data root and shares their materials by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;

namespace President.Grid
{
	public class BGManager : SingletonBehaviour<BGManager>
	{
		[SerializeField] private Transform m_container;

		private List<BG> m_managedBGs = new List<BG>();
		private Dictionary<Vector2, BG> m_bgsMap = new Dictionary<Vector2,BG>();
		private Dictionary<string, Material> m_materialMap = new Dictionary<string, Material>();

		private List<AssetRequester> m_preloadings = new List<AssetRequester>();

		/// <summary>
		/// This is the first BG still managed, or null when none is.
		/// </summary>
		public BG current { get { return m_managedBGs.Any() ? m_managedBGs.First() : null; } }

		void Awake()
		{
			//NOTE: TileMapRenderDataにもスケールを適用する
			SingletonBehaviour<GridFacade>.Instance.TileMapRenderDataRoot.transform.localScale = transform.lossyScale;
			SingletonBehaviour<GridFacade>.Instance.TileMapRenderDataRoot.transform.rotation = m_container.transform.rotation;
		}

		#region GroundInfo

		/// <summary>
		/// Rerieves the ground info.
		/// </summary>
		/// <returns>The ground info.</returns>
		/// <param name="area">Area.</param>
		/// <param name="setting">Setting. CAUTION. isn't null.</param>
		public IGroundInformationProvider RetrieveGroundInfo ( AreaDef area, AreaSettingModel setting )
		{
			// The setting must not be null. When ground info is disabled, a null provider is
			// returned for any area. Otherwise the map is keyed by the position passed to
			// _SetupArea, so null comes back unless a BG was set up at exactly area.position.
			if ( setting.dontUseGroundInfo )
			{
				return new NullGroundInformationProvider ();
			}

			if ( !m_bgsMap.ContainsKey ( area.position ) ) { return null; }
			return m_bgsMap[ area.position ];
		}

		#endregion

		#region Preload

		/// <summary>
		/// Preload the specified login.
		/// </summary>
		/// <param name="login">Login.</param>
		public void Preload ( LoginModel login )
		{
			try
			{
				// A failure here, such as a missing self area, is only logged.
				Preload( login.areas.Get(login.self).def );
			}
			catch ( System.Exception e )
			{
				Debug.LogError( e );
			}
		}

		/// <summary>
		/// Preload the specified area.
		/// </summary>
		/// <param name="area">Area.</param>
		public void Preload ( AreaDef area )
		{
			// Requesters are held until DiscardPreload, and calling Preload again adds further
			// requesters for the same locations.
			m_preloadings.Add( new AssetRequester ( area.assetLocation, 0 ) );
			foreach ( var otherArea in area.GetNeighborings() )
			{
				m_preloadings.Add( new AssetRequester ( otherArea.assetLocation, 0 ) );
			}
		}

		public void DiscardPreload ()
		{
			// Each requester is disposed as the list is emptied.
			m_preloadings.Clear( ( x ) =>
			{
				x.Dispose();
			} );
		}

		#endregion

		#region Present

		/// <summary>
		/// 設定に従って空間を表示する (ここではBGのみ, BG間の移動を補正)
		/// </summary>
		public IEnumerator Present ( AreaSettingModel model, AreaDef area )
		{
			var assets = new List<AssetHolder>();
			bool released = false;
			foreach ( AreaDef otherArea in area.GetNeighborings() )
			{
				SingletonBehaviour<AssetLoader>.Instance.LoadAsset( otherArea.assetLocation, ( x ) =>
				{
					// A load that completes after Present has finished is released immediately
					// rather than kept.
					if ( released ) { x.RequestRelease( "default" ); }
					else { assets.Add( x ); }
				} );
			}
			BG bg = null;
			yield return StartCoroutine( SetupArea( new Vector2 ( 0, 0 ), area, model, ( x ) =>
			{
				bg = x;
			} ) );
			if ( bg != null )
			{
				bg.ToggleBackground ( model );
			}
			// This waits one frame after setup before the neighbour assets are released.
			for ( int i = 0; i < 1; ++i ) { yield return 0; }
			assets.Clear( ( x ) =>
			{
				x.RequestRelease( "default" );
			} );
			released = true;
		}

		IEnumerator SetupArea ( Vector2 pos, AreaDef area, AreaSettingModel model, System.Action<BG> callback )
		{
			BG bg = null;
			_SetupArea( pos, area, (x)=> 
			{
				bg = x;
			} );
			// This polls once per frame until the load callback assigns the BG; if the load never
			// completes, the coroutine never ends.
			while ( bg == null )
			{
				yield return 0;
			}
			bg.ToggleBackground( model );
			callback( bg );
		}
		
		void _SetupArea ( Vector2 pos, AreaDef area, System.Action<BG> callback )
		{
			if ( m_bgsMap.ContainsKey ( pos ) )
			{
				if ( m_bgsMap[ pos ].area.id == area.id )
				{
					// キャッシュで対応
					callback( m_bgsMap[ pos ] );
					return;
				}
				else
				{
					// メッシュが変わるので作り直す
					m_managedBGs.Remove( m_bgsMap[ pos ] );
					// The render data has been reparented under the render-data root, so
					// destroying the BG alone would leave it behind.
					Destroy( m_bgsMap[ pos ].tileMap.renderData.gameObject );
					Destroy( m_bgsMap[ pos ].gameObject );
				}
			}

			Debug.Log( "load: " + area.resource );
			BG bg = null;
			SingletonBehaviour<AssetLoader>.Instance.LoadAsset( area.assetLocation, ( assetHolder ) =>
			{
				bg = ( Instantiate( assetHolder.asset ) as GameObject ).GetComponent<BG>();
				// Grid x and y are swapped and scaled by 50 tiles: pos (1,2) gives offset (100,50)
				// and local position (2,1,0) * 63.99 = (127.98, 63.99, 0).
				bg.Setup( new Vector2 ( pos.y, pos.x ) * 50, area );
				bg.myTransform.parent = m_container;
				bg.myTransform.localPosition = new Vector3 ( pos.y, pos.x, 0 ) * 63.99f;
				bg.myTransform.localScale = Vector3.one;
				bg.myTransform.localRotation = Quaternion.identity;

				var tileMap = bg.tileMap;

				// テクスチャタグの取り込み
				var tileMapTransform = tileMap.renderData.transform;
				tileMapTransform.position = tileMap.transform.position;
				tileMapTransform.rotation = tileMap.transform.rotation;
				tileMapTransform.localScale = transform.localScale;

				foreach ( MeshRenderer mr in bg.GetComponentsInChildren<MeshRenderer>() )
				{
					// Each renderer's local z is saved, then flattened before reparenting, and
					// restored as a push of z * 100 along local z; for example, 0.5 becomes 50.
					var z = mr.transform.localPosition.z;
					var mrlp = mr.transform.localPosition;
					mrlp.z = 0;
					mr.transform.localPosition = mrlp;
					mr.transform.parent = tileMapTransform;
					mr.transform.localRotation = Quaternion.identity;
					mr.transform.localScale = Vector3.one;
					mr.transform.Translate( 0, 0, z * 100 );

					var shaderName = mr.material.shader.name;
					mr.material.shader = Shader.Find ( shaderName );
				}

				foreach ( MeshRenderer mr in tileMapTransform.GetComponentsInChildren<MeshRenderer>() )
				{
					var shaderName = mr.material.shader.name;
					mr.material.shader = Shader.Find ( shaderName );

					// The part of the renderer name before the first space is the material key.
					// The first renderer seen registers its material, and later ones share it. If
					// a replaced texture differs from the shared one, it is unloaded.
					var materialName	= mr.name.Split( new char[] { ' ' } )[ 0 ];
					
					if ( m_materialMap.ContainsKey( materialName ) )
					{
						var current		= mr.sharedMaterial.mainTexture;
						mr.sharedMaterial	= m_materialMap[ materialName ];

						// メモリ節約のため
						if ( current != mr.sharedMaterial.mainTexture ) { Resources.UnloadAsset ( current ); }
					}
					else
					{
						mr.material.name = materialName + "_material";
						m_materialMap.Add( materialName, mr.material );
					}
				}

				// 背景のTileMapGameObjectは不要
				tileMapTransform.parent = President.Grid.GridFacade.Instance.TileMapRenderDataRoot.transform;

				// Assigning by index overwrites any stale entry; the callback runs inside the load
				// completion.
				m_bgsMap[ pos ] = bg;
				m_managedBGs.Add( bg );
				callback( bg );

			} , "default");
		}

		#endregion
	}
}
