/*
 * A background tile map piece that encodes its placement into per-tile vertex colours and answers
 * ground-type queries for its area. Awake gives the tile map a colour channel sized to the map and
 * collects the objects tagged GroundInfo. Setup must then run to record the area, fill a 51 by 51
 * block of colours and build the map. GetAt maps the area's field types to river or normal ground.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Models;
using President.Models.Defs;

namespace President.Grid
{
	public class BG : MonoBehaviour, IGroundInformationProvider
	{
		[System.NonSerialized] public Transform myTransform = null;
		[SerializeField] private List<Range> m_rivers;
		[SerializeField] private tk2dTileMap m_tileMap;

		private GameObject[] m_groundObjects;

		public tk2dTileMap tileMap { get { return m_tileMap; } }
		Def<AreaDef>.Ref m_area;

		public AreaDef area { get { return m_area.Value; } }

		void Awake()
		{
			myTransform = transform;

			tileMap.ColorChannel = new tk2dRuntime.TileMap.ColorChannel ( tileMap.width, tileMap.height, tileMap.partitionSizeX, tileMap.partitionSizeY );
			tileMap.ColorChannel.Create();

			m_groundObjects = gameObject.GetGameObjectsByTag ( "GroundInfo" );
		}

		/// <summary>
		/// 地面情報の有り無しを切り替える
		/// </summary>
		public void ToggleBackground ( AreaSettingModel model )
		{
			foreach ( var go in m_groundObjects )
			{
				Debug.Log ( go );
				go.SetActive ( !model.dontUseGroundInfo );
			}
		}

		/// <summary>
		/// Setup the specified offset.
		/// </summary>
		/// <param name="offset">Offset.</param>
		public void Setup ( Vector2 offset, AreaDef area )
		{
			var areaReal = area.Reference;
			m_area = areaReal;

			var basePosReal = new Vector2 ( 50, 50 );

			var colorChannel = tileMap.ColorChannel;
			// Both loops run 0 through 50 inclusive, so 51 entries per side.
			for ( int y = 0; y < 51; ++y )
			{
				for ( int x = 0; x < 51; ++x )
				{
					// Red takes the y index and green the x index: with offset (50,0), tile x=2,
					// y=3 gives red (50+3+50)/255 = 103/255 and green (0+2+50)/255 = 52/255.
					colorChannel.SetColor ( x, y, new Color ( ( offset.x + y + basePosReal.x ) / 255, ( offset.y + x + basePosReal.y ) / 255, 0.0f, 1.0f ) );
				}
			}
			tileMap.Build();
		}

		public GroundType GetAt ( int x, int y )
		{
			try
			{
				// If GetAt runs before Setup, the area is taken from the current session user.
				if ( m_area == null )
				{
					var logger = new Logger ( "BG" );
					logger.Error ( "Area no data. uesd session area" );
					m_area = Session.current.user.area.def.Reference;
				}
				var area = AreaFieldTypeDef.GetArea( this.area );
				if ( area != null )
				{
					var fieldType = area.GetFieldType( x, y );
					// Only field types flagged as water become RIVER. A null area or field type
					// gives NORMAL, and so does any exception, which is logged instead of thrown.
					if ( fieldType != null && fieldType.isWater ) { return GroundType.RIVER; }
					return GroundType.NORMAL;
				}
				return GroundType.NORMAL;
			}
			catch ( System.Exception e )
			{
				ExceptionDebugger.DetectUnsupportedException ( e );
				Debug.LogError ( "exception: " + e );
			}
			return GroundType.NORMAL;
		}
	}
}
