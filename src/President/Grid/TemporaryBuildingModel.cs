/*
 * Stands in for a real BuildingModel using only a BuildingParameterDef and an owning user
 * reference. Setting position, moving cost, placability or road connection, and calling Rotate,
 * each raise OnEvent with a BuildingModel.Event that wraps this model. Freeze stops position
 * changes, but the event still fires. The asset properties return the still assets while the
 * building is not completed. They request the lower-quality variant when BuildingModel.isLower is
 * set, unless ForcedHighGraphics was called.
 */
using System;
using UnityEngine;
using President.Models;
using Defs = President.Models.Defs;
using Users = President.Models.Users;

namespace President.Grid
{
  public class TemporaryBuildingModel : IBuildingModel, IHasBuildingDef, IHasBuildingParameter, IOwnedByUser
  {
    /// <summary>
    /// Starts with an empty delegate, so Emit can invoke it without a null check.
    /// </summary>
    public event Action<BuildingModel.Event> OnEvent = delegate { };

    bool m_frozen = false;

    Defs.BuildingParameterDef m_building;
    Users.Ref m_user;

    /// <summary>
    /// Uses the current session's own user; m_completed keeps its default of true.
    /// </summary>
    public TemporaryBuildingModel(Defs.BuildingParameterDef building)
    {
      this.m_user = new Users.Ref(Session.current.self);
      this.m_building = building;
    }

    public TemporaryBuildingModel(Users.Ref user, Defs.BuildingParameterDef building, bool completed)
    {
      // A null user falls back to the current session's own user.
      if (user == null)
      {
        user = Session.current.self;
      }

      this.m_user = user;
      this.m_building = building;
      this.m_completed = completed;
    }

    Defs.BuildingParameterDef IHasBuildingParameter.buildingParam
    {
      get { return m_building; }
    }

    public Defs.BuildingParameterDef buildingParam
    {
      get { return m_building; }
    }

    public Defs.BuildingDef def
    {
      get { return m_building.building; }
    }

    public Defs.BuildingParameterDef paramDef
    {
      get { return m_building; }
    }

    public Users.Ref user
    {
      get { return m_user; }
    }

    /// <summary>
    /// When true, the assets never request the lower-quality variant, even if BuildingModel.isLower
    /// is set.
    /// </summary>
    protected bool m_higher = false;

    public void ForcedHighGraphics()
    {
      m_higher = true;
    }

    #region IBuildingModel : 기본 빌딩 정보
    public void Unfreeze()
    {
      m_frozen = false;
    }

    public void Freeze()
    {
      m_frozen = true;
    }

    public string name
    {
      get { return "TEMPORARY"; }
    }

    public bool isRoad
    {
      get { return def.isRoad; }
    }

    public bool isBridge
    {
      get { return def.isBridge; }
    }

    public bool isCollectable
    {
      get { return false; }
    }

    public bool fired { get; set; }

    public bool rotation { get; set; }

    public Vector2 shape
    {
      get { return this.GetRawShape(); }
    }

    public Vector2 effectRange
    {
      get { return buildingParam.GetEffectRange(); }
    }

    #endregion

    public double increaseCoin
    {
      get { return President.Models.IHasBuildingParameterExtensions.GetIncreaseCoin(this.buildingParam); }
    }

    public bool canInput { get; set; }

    public bool isCollide { get; set; }

    public bool isVirtual { get; set; }

    /// <summary>
    /// When false, baseAsset and materialAsset return the still assets.
    /// </summary>
    bool m_completed = true;

    private PriceModel m_movingCost = PriceModel.Empty;
    public PriceModel movingCost
    {
      get { return m_movingCost; }
      set
      {
        m_movingCost = value;
        Emit();
      }
    }

    Vector2 m_pos;

    public Vector2 pos
    {
      // Rounds the stored position; e.g. floatPos (3.6, 2.4) reads back as (4, 2).
      get { return new Vector2(Mathf.Round(m_pos.x), Mathf.Round(m_pos.y)); }
      set
      {
        // While frozen, the new value is dropped but listeners are still notified.
        if (m_frozen == false)
        {
          m_pos = value;
        }
        Emit();
      }
    }

    public Vector2 floatPos
    {
      get { return m_pos; }
      set
      {
        if (m_frozen == false)
        {
          m_pos = value;
        }
        Emit();
      }
    }

    public void Rotate()
    {
      rotation = !rotation;
      Emit();
    }

    void Emit()
    {
      OnEvent(new BuildingModel.Event(this));
    }

    public AssetLocation stillBaseAsset
    {
      // Still variant (false); the lower-quality flag is on only when graphics are not forced high
      // and BuildingModel.isLower is set.
      get { return def.GetBaseAsset(false, rotation, 0, m_higher == false && BuildingModel.isLower, 0, 0); }
    }

    public AssetLocation stillMaterialAsset
    {
      get { return def.GetMaterialAsset(false, rotation, 0, m_higher == false && BuildingModel.isLower); }
    }

    public AssetLocation baseAsset
    {
      get
      {
        if (m_completed == false)
        { return stillBaseAsset; }
        return def.GetBaseAsset(true, rotation, 0, m_higher == false && BuildingModel.isLower, 0, 0);
      }
    }

    public AssetLocation materialAsset
    {
      get
      {
        if (m_completed == false)
        { return stillMaterialAsset; }
        return def.GetMaterialAsset(true, rotation, 0, m_higher == false && BuildingModel.isLower);
      }
    }

    private bool m_isPlacable = true;
    public bool IsPlacable
    {
      get { return m_isPlacable; }
    }

    public void SetPlacable(bool placable)
    {
      m_isPlacable = placable;
      Emit();
    }

    public bool forceFloating
    {
      get;
      private set;
    }

    /// <summary>
    /// Can only be turned on; nothing here clears it.
    /// </summary>
    public void SetForceFloating()
    {
      this.forceFloating = true;
    }
    
    public bool visible
    {
      get { return true; }
    }

    /// <summary>
    /// Defaults to connected until a caller sets it otherwise.
    /// </summary>
    private bool m_isConnectedRoad = true;
    public bool isConnectedToRoad
    {
      get { return m_isConnectedRoad; }
      set
      {
        m_isConnectedRoad = value;
        Emit();
      }
    }
  }
}
