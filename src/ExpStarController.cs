/*
 * Spawns reward-collection effects. It either moves a shared particle emitter and emits a number
 * of particles, or clones a getting-item icon prefab and gives it the item's sprite texture.
 * Grid-space callers get a -1000 z shift and the GridCamera. UI callers get the camera above the
 * source transform. Icon textures are cached by sprite location in a dictionary shared across
 * calls, and building effects reuse one lazily cloned emitter. The reward dispatchers turn a
 * Reward's amount into a clamped count and call the matching spawner. Present variants also set a
 * marker that depends on whether the session is in the player's own city.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Views;

public class ExpStarController : Singleton<ExpStarController>
{
	[SerializeField]
	protected Coin Coin;
	[SerializeField]
	protected GettingItemIcon Produce;
	[SerializeField]
	protected GettingItemIcon GoldProduce;
	[SerializeField]
	protected Coin RareProduce;
	[SerializeField]
	protected Coin CoinUI;
	[SerializeField]
	protected Coin ProduceUI;
	[SerializeField]
	protected Coin Building;
	[SerializeField]
	protected Coin BattlePoint;
	[SerializeField]
	protected Coin BattlePointUI;
	[SerializeField]
	protected Coin Gold;
	[SerializeField]
	protected Coin DevelopmentPoint;

	/// <summary>
	/// Added to grid-space positions before placing emitters or icons, moving them 1000 units along
	/// negative z; UI-space positions are used without it.
	/// </summary>
	readonly Vector3 m_offset2 = new Vector3(0, 0, -1000f);
	/// <summary>
	/// Item ids that AddReward treats as rare; any other id counts as not rare.
	/// </summary>
	readonly List<int> m_rareItemId = new List<int>() { 46, 77, 78 };
	/// <summary>
	/// Texture holders keyed by sprite location string, filled by instantiateGettingIcon so later
	/// icons for the same sprite skip loading.
	/// </summary>
	Dictionary<string, AssetHolder> m_prodTextureAssets = new Dictionary<string, AssetHolder>();

	/// <summary>
	/// Created by setupBuildingStar on its first call and reused by every later building star.
	/// </summary>
	BuildingAsset m_buildingAsset;


	/// <summary>
	/// Once the cloned icon has its texture, it is pointed at the named marker; fromUI selects UI
	/// setup with the icon's parent camera and the raw position, otherwise grid setup with the
	/// shifted position and the ex flag.
	/// </summary>
	public void AddStar( Transform trans, int count, SpriteRepresentation sprite, string marker, bool fromUI, bool rare, bool ex, bool srare )
	{
		this.instantiateGettingIcon( sprite, Produce, m_prodTextureAssets, icon =>
		{
			icon.SetMarker( new TransformMarkerRetriever( marker ) );
			if ( fromUI )
				icon.SetupUI( icon.GetComponentInParent<Camera>(), trans.position, count, rare, srare, false );
			else
				icon.SetupGrid( SingletonBehaviour<GridCamera>.Instance, trans.position + m_offset2, count, rare, ex, srare );
		} );
	}

	public CoinUI AddCoinStar( Transform trans, Vector3 offset, int count )
	{
		return this.AddCoinStar( trans.position + offset, count );
	}

	/// <summary>
	/// Moves the single shared Coin emitter and emits count particles, then returns its child
	/// CoinUI wired to the grid camera with its marker reset, so callers can set a new marker
	/// afterwards.
	/// </summary>
	public CoinUI AddCoinStar( Vector3 pos, int count )
	{
		Coin.transform.position = pos + m_offset2;
		Coin.particleSystem.Emit( count );
		var result = Coin.gameObject.GetComponentInChildren<CoinUI>();
		result.gridCamera = SingletonBehaviour<GridCamera>.Instance;
		result.ResetMarker();
		return result;
	}

	public CoinUI AddCoinUIStar( Transform trans, int count, Vector3? offset = null )
	{
		// A null offset means no offset.
		if ( !offset.HasValue ) { offset = Vector3.zero; }
		CoinUI.transform.position = trans.position + (Vector3)offset;
		CoinUI.particleSystem.Emit( count );
		var result = CoinUI.gameObject.GetComponentInChildren<CoinUI>();
		var startCam = trans.GetComponentInParent<Camera>();
		// Clearing gridCamera and setting StartCamera to the source's parent camera makes this a
		// UI-space flight; a source with no parent camera leaves StartCamera null.
		result.gridCamera = null;
		result.StartCamera = startCam;
		result.ResetMarker();
		return result;
	}

	public void AddBattlePointStar( Transform trans, Vector3 offset, int count )
	{
		AddBattlePointStar( trans.position, offset, count );
	}

	public void AddBattlePointStar( Vector3 pos, Vector3 offset, int count )
	{
		// Projects the grid-space point to screen coordinates through the GridCamera and back into
		// world space through the UI camera, so the emitter sits over the same screen spot; z is
		// then replaced with the controller's own depth.
		Vector2 s = SingletonBehaviour<GridCamera>.Instance.WorldToScreen( pos + offset + m_offset2 );
		Vector3 world = SingletonBehaviour<UICamera>.Instance.mainCamera.camera.ScreenToWorldPoint( s );
		world.z = transform.position.z;
		BattlePoint.transform.position = world;
		BattlePoint.particleSystem.Emit( count );
	}

	public CoinUI AddBattlePointUIStar( Transform trans, int count, Vector3? offset = null )
	{
		if ( !offset.HasValue ) { offset = Vector3.zero; }
		BattlePointUI.transform.position = trans.position + (Vector3)offset;
		BattlePointUI.particleSystem.Emit( count );
		var result = BattlePointUI.gameObject.GetComponentInChildren<CoinUI>();
		var startCam = trans.GetComponentInParent<Camera>();
		result.gridCamera = null;
		result.StartCamera = startCam;
		result.ResetMarker();
		return result;
	}

	public void AddGoldStar( Transform trans, Vector3 offset, int count )
	{
		Gold.transform.position = trans.transform.position + offset + m_offset2;
		Gold.particleSystem.Emit( count );
	}

	/// <summary>
	/// Shares the Gold emitter with AddGoldStar but places it at the raw UI position and makes its
	/// CoinUI start from the source's parent camera.
	/// </summary>
	public void AddGoldUIStar( Transform trans, int count )
	{
		Gold.transform.position = trans.position;
		Gold.particleSystem.Emit( count );
		var result = Gold.gameObject.GetComponentInChildren<CoinUI>();
		var startCam = trans.GetComponentInParent<Camera>();
		result.gridCamera = null;
		result.StartCamera = startCam;
	}

	public void AddRareProduceStar( Transform trans, Vector3 offset, int count, int itemId )
	{
		var itemDef = Def<ItemDef>.Get( itemId );
		// Items flagged isAttacker are read as SpecialistItemDef and shown with their attacker
		// sprite; all others use the item icon.
		var sprite = itemDef.isAttacker ? (itemDef as SpecialistItemDef).attacker.sprite : itemDef.icon;
		this.instantiateGettingIcon( sprite, Produce, m_prodTextureAssets, icon =>
		{
			icon.SetupGrid( SingletonBehaviour<GridCamera>.Instance, trans.position + offset + m_offset2, count, true, false, false );
		} );
	}

	public void AddNormalProduceStar( Vector3 pos, int count, int itemId, bool isRare = false, bool withHalo = false, bool isFull = false, bool isGet = false )
	{
		this.instantiateGettingIcon( Def<ItemDef>.Get( itemId ).icon, Produce, m_prodTextureAssets, icon =>
		{
			// Outside the player's own city the icon flies to HOME; in the own city only isFull
			// redirects it to PRESENTUIGOAL_ITEM, otherwise no marker is set here.
			if ( !Session.current.isMyCity )
			{
				icon.SetMarker( new TransformMarkerRetriever( "HOME" ) );
			}
			else if ( isFull )
			{
				icon.SetMarker( new TransformMarkerRetriever( "PRESENTUIGOAL_ITEM" ) );
			}
			
			icon.SetupGrid( SingletonBehaviour<GridCamera>.Instance, pos, count, isRare, isGet, false );
		} );
	}

	public void AddVisitorGetAnimal( Transform trans, int itemId )
	{
		var cam = trans.GetComponentInParent<Camera>();
		this.instantiateGettingIcon( Def<ItemDef>.Get( itemId ).icon, Produce, m_prodTextureAssets, icon =>
		{
			// The source position goes to screen space through its own parent camera, or through
			// the UI camera when it has none, then back into UI-camera world space, and is moved
			// 200 units toward negative z.
			var worldPos = cam != null
				? cam.WorldToScreenPoint( trans.position )
				: SingletonBehaviour<UICamera>.Instance.mainCamera.camera.WorldToScreenPoint( trans.position );
			worldPos = SingletonBehaviour<UICamera>.Instance.mainCamera.camera.ScreenToWorldPoint( worldPos );
			icon.transform.position = worldPos + Vector3.back * 200;

			icon.Sprite.SetActive( true );
			icon.Sprite.transform.localPosition = Vector3.back * 50;
			icon.Kirakira.SetActive( true );
			icon.Halo.SetActive( true );
			
			var toPos = icon.transform.position + (Vector3.up * 90f);
			var path = new Vector3[]{ icon.transform.position + Vector3.up * 40f, toPos };
			// Over 1.25 seconds the icon moves along a path 40 units up and then to 90 units above
			// its start.
			iTween.MoveTo(icon.gameObject, iTween.Hash("path", path, "time", 1.25f, "easetype", iTween.EaseType.easeInOutQuad));
			
			icon.transform.localScale = Vector3.zero;
			iTween.ScaleTo(icon.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.7f, "easetype", iTween.EaseType.easeOutBack));
			// Starting at zero scale, the icon grows to full size in 0.7 seconds; after a 1.7
			// second delay it shrinks back over 0.7 seconds, and iTween then calls
			// OnDestroyWithoutGoalMaker on the icon's object about 2.4 seconds after the start.
			iTween.ScaleTo(icon.gameObject, iTween.Hash("scale", Vector3.zero, "delay", 1.7f, "time", 0.7f, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "OnDestroyWithoutGoalMaker"));
		} );
	}

	public void AddNormalProduceStar( Transform trans, Vector3 offset, int count, int itemId, bool circleMove = false, bool withHalo = false)
	{
		this.AddNormalProduceStar( trans.position + offset, count, itemId, withHalo );
	}

	public void AddNormalProduceUIStar( Transform trans, int count, int itemId, bool activateBoundAnim = false )
	{
		// Camera and position are captured before loading, so the callback uses the source as it
		// was at call time.
		var cam = trans.GetComponentInParent<Camera>();
		var pos = trans.position;
		this.instantiateGettingIcon( Def<ItemDef>.Get( itemId ).icon, Produce, m_prodTextureAssets, icon =>
		{
			icon.SetupUI( cam, pos, count, false, activateBoundAnim, false );
		} );
	}

    public CoinUI AddCoinUIStarToPresent( Transform trans, int count )
    {
        // Reuses the UI coin effect, then replaces its marker: PRESENTUIGOAL_ITEM in the own city,
        // HOME elsewhere.
        var result = this.AddCoinUIStar( trans, count );
        result.SetMarker( Session.current.isMyCity ? new TransformMarkerRetriever( "PRESENTUIGOAL_ITEM" ) : new TransformMarkerRetriever( "HOME" ) );
        return result;
    }

    public CoinUI AddBattlePointUIStarToPresent( Transform trans, int count )
    {
        var result = this.AddBattlePointUIStar( trans, count );
        result.SetMarker( Session.current.isMyCity ? new TransformMarkerRetriever( "PRESENTUIGOAL_ITEM" ) : new TransformMarkerRetriever( "HOME" ) );
        return result;
    }
	
	public void AddNormalProduceUIStarToPresent( Transform trans, int count, int itemId )
	{
		this.instantiateGettingIcon( Def<ItemDef>.Get( itemId ).icon, Produce, m_prodTextureAssets, icon =>
		{
			icon.SetMarker( Session.current.isMyCity ? new TransformMarkerRetriever( "PRESENTUIGOAL_ITEM" ) : new TransformMarkerRetriever( "HOME" ) );
			icon.SetupUI( icon.GetComponentInParent<Camera>(), trans.position, count, true, false, false );
		} );
	}
	
	public void AddGoldUIStarToPresent( Transform trans, int count )
	{
        // Gold icons use a fixed UI sprite, so no texture load or cache is involved and the
        // callback runs immediately.
        instantiateGettingGoldIcon( GoldProduce, icon =>
		{
			icon.SetMarker( Session.current.isMyCity ? new TransformMarkerRetriever( "PRESENTUIGOAL_ITEM" ) : new TransformMarkerRetriever( "HOME" ) );
			icon.SetupUI( icon.GetComponentInParent<Camera>(), trans.position, count, true, false, false );
		} );
	}
	
	public void AddRewardToPresent( Transform trans, Reward reward )
	{
		// The amount is read for the current user; coin and battle point amounts are scaled down
		// into a particle count between 1 and 30.
		var amount = reward.GetAmount( Session.current.user );
		if ( reward is CoinReward )
		{
			// One particle per 500 coins: 7000 gives 14, 100 gives 0 clamped up to 1, and 20000
			// gives 40 clamped down to 30.
			Singleton<ExpStarController>.Instance.AddCoinUIStarToPresent( trans, Mathf.Clamp( amount / 500, 1, 30 ) );
		}
		else if ( reward is BattlePointReward )
		{
			Singleton<ExpStarController>.Instance.AddBattlePointUIStarToPresent( trans, Mathf.Clamp( amount / 100, 1, 30 ) );
		}
		else if ( reward is ItemReward )
		{
			var itemReward = reward as ItemReward;
			// Item and building rewards use the reward's value as the icon count instead of the
			// user amount; gold always shows one icon, and other reward types spawn nothing.
			Singleton<ExpStarController>.Instance.AddNormalProduceUIStarToPresent( trans, (int)itemReward.value, itemReward.item.id );
		}
		else if ( reward is BuildingReward )
		{
			var buildingReward = reward as BuildingReward;
			Singleton<ExpStarController>.Instance.AddBuildingUIStarToPresent( trans, (int)buildingReward.value, buildingReward.building.building, true );
		}
		else if ( reward is GoldReward )
		{
			Singleton<ExpStarController>.Instance.AddGoldUIStarToPresent( trans, 1 );
		}
	}

	public void AddReward( Transform trans, Reward reward, bool fromUI )
	{
		// Follows AddRewardToPresent without a present marker, and fromUI selects the UI or grid
		// spawner; item rewards use the user amount as the count, and building rewards spawn
		// nothing here.
		var amount = reward.GetAmount( Session.current.user );
		
		if ( reward is CoinReward )
		{
			var count = Mathf.Clamp( amount / 500, 1, 30 );
			if ( fromUI ) { Singleton<ExpStarController>.Instance.AddCoinUIStar( trans, count ); }
			else { Singleton<ExpStarController>.Instance.AddCoinStar( trans.position, count ); }
		}
		else if ( reward is BattlePointReward )
		{
			// One particle per 100 battle points, so 2500 gives 25.
			var count = Mathf.Clamp( amount / 100, 1, 30 );
			if ( fromUI ) { Singleton<ExpStarController>.Instance.AddBattlePointUIStar( trans, count ); }
			else { Singleton<ExpStarController>.Instance.AddBattlePointStar( trans, Vector3.zero, count ); }
		}
		else if ( reward is ItemReward )
		{
			var itemReward = reward as ItemReward;
			var rare = m_rareItemId.Contains( itemReward.item.id );

			if ( fromUI ) { Singleton<ExpStarController>.Instance.AddNormalProduceUIStar( trans, amount, itemReward.item.id, rare ); }
			else { Singleton<ExpStarController>.Instance.AddNormalProduceStar( trans.position, amount, itemReward.item.id, rare, false, false, false ); }
		}
		else if ( reward is GoldReward )
		{
			// Gold uses the amount itself as the count, clamped to 1..30, so 45 gives 30.
			var goldCount = Mathf.Clamp( amount, 1, 30 );
			if ( fromUI ) { Singleton<ExpStarController>.Instance.AddGoldUIStar( trans, goldCount ); }
			else { Singleton<ExpStarController>.Instance.AddGoldStar( trans, Vector3.zero, goldCount ); }
		}
	}

	public void AddBuildingStar( Vector3 pos, BuildingDef def )
	{
		// After the building icon texture loads, the shared building emitter is placed in grid
		// space and emits one particle, and the CoinUI under its coin_ui child gets the grid
		// camera.
		this.setupBuildingStar( def, ( p, u ) =>
		{
			p.transform.position = pos + m_offset2;
			p.Emit( 1 );
			var coin = u.gameObject.GetComponentInChildren<CoinUI>();
			coin.gridCamera = SingletonBehaviour<GridCamera>.Instance;
		} );
	}

	public void AddDevelopmentPoint( Vector3 pos, int count )
	{
		// Emits from the shared DevelopmentPoint emitter and sends its CoinUI toward the
		// DEVELOPMENT_POINT marker; unlike the coin spawners, nothing is returned.
		DevelopmentPoint.transform.position = pos + m_offset2;
		DevelopmentPoint.particleSystem.Emit( count );
		var result = DevelopmentPoint.gameObject.GetComponentInChildren<CoinUI>();
		result.gridCamera = SingletonBehaviour<GridCamera>.Instance;
		result.SetMarker( new TransformMarkerRetriever( "DEVELOPMENT_POINT" ) );
	}

	public CoinUI AddCoinStarToHome( Transform trans, Vector3 offset, int count )
	{
		var result = AddCoinStar( trans, offset, count );
		result.SetMarker( new TransformMarkerRetriever( "HOME" ) );
		return result;
	}

	public void AddBuildingUIStarToPresent( Transform trans, int count, BuildingDef def, bool activateBoundAnim = false )
	{
		var cam = trans.GetComponentInParent<Camera>();
		var pos = trans.position;
		// Passing null as the cache means building icons are loaded on every call and never
		// stored.
		this.instantiateGettingIcon( def.icon, Produce, null, icon =>
		{
			icon.SetMarker( Session.current.isMyCity ? new TransformMarkerRetriever( "PRESENTUIGOAL_ITEM" ) : new TransformMarkerRetriever( "HOME" ) );

			icon.SetupUI( cam, pos, count, true, activateBoundAnim, false );
		} );
	}
	
	class BuildingAsset
	{
		public BuildingAsset( Coin coin ) { this.coin = coin; }
		public Coin coin { get; private set; }
	}

	void setupBuildingStar( BuildingDef def, System.Action<ParticleSystem, ParticleSystem> loaded )
	{
		// The first call clones the Building prefab once and places it at the controller's origin;
		// later calls only swap its texture.
		if ( this.m_buildingAsset == null )
		{
			var coin = Instantiate( Building.gameObject ).GetComponent<Coin>();
			coin.transform.parent = transform;
			coin.transform.localPosition = Vector3.zero;
			m_buildingAsset = new BuildingAsset( coin );
		}
		// The emitter's material and its coin_ui child's material both get the loaded texture
		// before the callback runs; because the clone is shared, the most recently finished load
		// sets the texture for all building stars.
		def.icon.Load( holder =>
		{
			var asset = m_buildingAsset;
			var ui = holder.asset as Texture2D;
			asset.coin.renderer.material.mainTexture = ui;
			// The Building prefab must have a child named coin_ui.
			var uiTransform = asset.coin.transform.FindChild( "coin_ui" );
			uiTransform.renderer.material.mainTexture = ui;
			loaded( asset.coin.particleSystem, uiTransform.particleSystem );
		} );
	}

	void instantiateGettingIcon( SpriteRepresentation sprite, Component star, IDictionary<string, AssetHolder> loadedDict, System.Action<GettingItemIcon> loaded )
	{
		string spritePath = sprite.location.ToString();
		// The icon is cloned and activated before its texture is known; the callback receives it
		// only after the texture is assigned.
		var icon = Instantiate( star.gameObject ).GetComponent<GettingItemIcon>();
		icon.transform.parent = transform;
		icon.transform.localPosition = Vector3.zero;
		icon.gameObject.SetActive( true );

		// On a cache hit the stored texture is reused without loading and the callback runs at
		// once; a holder whose asset is not a Texture2D leaves the prefab texture in place.
		if ( loadedDict != null && loadedDict.ContainsKey( spritePath ) )
		{
			Texture2D icon_texture = loadedDict[spritePath].asset as Texture2D;
			if ( icon_texture != null )
			{
				icon.Sprite.renderer.material.mainTexture = icon_texture;
			}
			loaded.Invoke( icon );
			return;
		}

		sprite.Load( holder =>
		{
			// The key is checked again because another load of the same sprite may have finished
			// first; the first holder stored is the one kept.
			if ( loadedDict != null && !loadedDict.ContainsKey( spritePath ) )
			{
				loadedDict.Add( spritePath, holder );
			}

			var ui = holder.asset as Texture2D;
			icon.Sprite.renderer.material.mainTexture = ui;
			loaded.Invoke( icon );
		} );
	}

	void instantiateGettingGoldIcon( Component star, System.Action<GettingItemIcon> loaded )
	{
		var icon = Instantiate(star.gameObject).GetComponent<GettingItemIcon>();
		icon.transform.parent = transform;
		icon.transform.localPosition = Vector3.zero;
		icon.gameObject.SetActive( true );

		// Sets a fixed UI sprite through the tk2d extension instead of loading a texture.
		SpriteRepresentation sprite = SpriteRepresentation.UI( "CB_UI_Icon_Cash01_A_001" );
		President.tk2dSpriteExtensions.SetSprite( icon.Sprite.GetComponent<tk2dSprite>(), sprite );
		loaded.Invoke( icon );
	}
}
