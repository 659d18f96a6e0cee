/*
 * Base for happening definitions: it holds the fields that every happening type shares and the
 * static helpers that pick which building a happening strikes. Derived classes are paired with a
 * HappeningType through SubClass attributes, and each fills these protected fields in its own
 * Deserialize. ChooseHappening gathers candidate buildings from the session, filters them with
 * CanTakeHappening, and draws one with a Random seeded from the caller's seed. The type lookups
 * all query GetAll, inherited from Def<HappeningDef>.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Message;
using President.Models.Defs;

namespace President.Models.Defs
{
  /// <summary>
  /// Names "type" as the key whose value, read as a string, selects the derived class.
  /// </summary>
  [SuperClass( typeof( HappeningType ), "type", SuperClassAttribute.Type.STRING )]
  public abstract class HappeningDef : Def<HappeningDef>
  {
    private static Logger logger = new Logger( "happening" );
    
    // ハプニングの種別
    [SerializableField( "type", "トラブルタイプ(固定Defなのでこれで分岐する)" )]
    protected HappeningType m_type;
    // 発生パターン群
    [Optional, Obsolete]
    [SerializableField("happeningMobs", "ハプニングによって発生するMob")]
    protected List<HappeningMobModel> m_mobs = null;
    // 発生時に建物バルーンで表示するメッセージ（長期はマイナスメッセージ）
    [SerializableField( "badStatusMsg", "発生中に建物バルーンで表示するメッセージ" )]
    protected Common_msg m_badStatusMsg;
    // てこ入れ時に建物バルーンで表示するメッセージ（目標など）
    [SerializableField("warningMsg")]
    protected Common_msg m_warningMsg;
    // 戦闘でHPを削ってる時のてこ入れメッセージ（殲滅など）
    [SerializableField("rescuingMsg")]
    protected Common_msg m_rescuingMsg;
    // ハプニング中の建物色
    [SerializableField( "color", "ハプニング発生中の建物に設定する色" )]
    protected ColorModel m_color;
    // エフェクトが転送されるか否か
    [SerializableField( "transmitEffect", "周辺で同一のエフェクトを再生するフラグ" )]
    protected bool m_transmitEffect;
    // １秒ごとの減少値
    [SerializableField( "resolveSpeed", "単位秒ごとのHP減少速度" )]
    protected XorInt m_reserveSpeed;
    // 発生時に表示するエフェクトのファイル名
    [TemporaryOptional]
    [SerializableField("effectFileName", "ハプニングエフェクト")]
    protected TranslateModel m_effectFileName;

    public abstract string completeTitle { get; }

    public HappeningType type { get { return m_type; } }
    public Common_msg badStatusMsg { get { return m_badStatusMsg; } }
    public Common_msg warningMsg { get { return m_warningMsg; } }
    public Common_msg rescuingMsg { get { return m_rescuingMsg; } }
    public Color color { get { return m_color.color; } }
    public bool transmitEffect { get { return m_transmitEffect; } }
    public XorInt reserveSpeed { get { return m_reserveSpeed; } }
    public string effectFileName { get { return (string)m_effectFileName; } }
    /// <summary>
    /// Prefixes the effect name with "FX/", so an effect named "smoke" gives "FX/smoke".
    /// </summary>
    public string effectFilePath { get { return "FX/" + effectFileName; } }

    // プロモーション時も発生しうるか否か
    public virtual bool availableInPromotion { get { return false; } }
    // プロモーション時のみ発生するか否か
    public virtual bool onlyAvailableInPromotion { get { return false; } }

    protected HappeningDef()
    {
      
    }

    /// <summary>
    /// Uses First, so it throws InvalidOperationException when no loaded happening has this type;
    /// GetByType returns null in that case instead.
    /// </summary>
    public static HappeningDef GetHappening(HappeningType type)
    {
      return Def<HappeningDef>.GetAll().Where( x => x.type == type ).First();
    }

    public static IEnumerable<HappeningDef> GetTakableHappening(BuildingDef building)
    {
      // Keeps each happening whose target types from HappeningTargetDef include the building's
      // type; the query runs lazily when enumerated.
      return HappeningDef.GetAll().Where( x => HappeningTargetDef.Get( x ).Any( y => y == building.type ) );
    }

    public static BuildingModel ChooseHappening( Session session, HappeningDef happening, int seed, HashSet<BuildingModel> excepts = null, bool rejectPrevents = false )
    {
      // A null excepts is replaced by an empty set so the filter can call Contains on it.
      if ( excepts == null )
      {
        excepts = new HashSet<BuildingModel>();
      }
      return ChooseHappening( ChooseTargets( session, happening ), happening, seed, excepts, rejectPrevents );
    }

    private static IEnumerable<BuildingModel> ChooseTargets( Session session, HappeningDef happening )
    {
      var types = HappeningTargetDef.Get( happening );
      // In team play the candidates are the buildings of every opposing team; otherwise they are
      // the player's own buildings. Both paths filter by the happening's target types through the
      // building-type indexes.
      if ( session.isTeamMulti )
      {
        return session.GetOppositeTeams( session.self )
          .SelectMany( x => session.buildings.teamBuildingTypes[x].Get( types ) );
      }
      else
      {
        var index = session.buildings.userBuildingTypes[session.self];
        return index.Get( types );
      }
    }

    /// <summary>
    /// The parameter order differs from the private overload, with excepts before seed.
    /// rejectPrevents is always false here, and excepts must not be null because this overload does
    /// not replace it.
    /// </summary>
    public static BuildingModel ChooseHappening( IEnumerable<BuildingModel> buildings, HappeningDef happening, HashSet<BuildingModel> excepts, int seed )
    {
      return ChooseHappening( buildings, happening, seed, excepts, false );
    }

    private static BuildingModel ChooseHappening( IEnumerable<BuildingModel> buildings, HappeningDef happening, int seed, HashSet<BuildingModel> excepts, bool rejectPrevents )
    {

      // The filter is lazy: CanTakeHappening runs for each candidate only when Choose enumerates
      // targets.
      var targets = buildings.Where(x=>CanTakeHappening(happening, x, excepts, rejectPrevents));
      var building = targets.Choose( new System.Random( seed ) );
      return building;
    }

    public static bool CanTakeHappening( HappeningDef happening, BuildingModel building, HashSet<BuildingModel> excepts, bool rejectPrevents, bool rejectByRoads = true)
    {
      // Checks run in order and the first one that fails returns false. A building must be
      // completed and owned by a user whose id is not 0. It must also be unlocked and free of a
      // current happening. When rejectByRoads is true, it must be connected to a road. It must not
      // be in broken-restore, must be of a targeted type and must be absent from excepts.
      var types = HappeningTargetDef.Get( happening );
      var bld = building;
      if ( !bld.completed ) { return false; }
      if ( bld.user.id == 0 ) { return false; }
      if(Core.LockExtensions.IsLocked(bld)){ return false; }
      // Buildings flagged toBePromotedOrRemoved are skipped unless the happening allows promotion;
      // both promotion flags are false in this class.
      if ( !happening.availableInPromotion && bld.toBePromotedOrRemoved ) { return false; }
      if ( bld.hasHappening ) { return false; }
      if ( rejectByRoads && !bld.isConnectedToRoad ) { return false; }
      if ( bld.IsBrokenRestore() ) { return false; }
      if ( !types.Contains( bld.def.type ) ) { return false; }
      if ( excepts.Contains( bld ) ) { return false; }
      // Prevention is checked only when rejectPrevents is set.
      if ( rejectPrevents && bld.InPreventionHappening( happening.type ) ) { return false; }
      if ( happening.onlyAvailableInPromotion && !bld.toBePromoted ) { return false; }
      return true;
    }
        
    public static HappeningDef GetByType(HappeningType type)
    {
      // Returns null when no loaded happening has this type.
      return GetAll().FirstOrDefault( x => x.type == type );
    }

    public string GetBadStatusString()
    {
      return GameString.GetString( badStatusMsg );
    }

    public string GetWarningString()
    {
      return GameString.GetString( warningMsg );
    }

    public string GetRescuingString()
    {
      return GameString.GetString( rescuingMsg );
    }

    public override string ToString()
    {
      // Formats the definition as "[id]type", for example "[3]FIRE".
      return string.Format( "[{0}]{1}", id, type );
    }

    /// <summary>
    /// Happenings without a range keep 0 for both bounds; the ranged subclasses override these
    /// methods.
    /// </summary>
    public virtual int GetMinRange()
    {
      return 0;
    }

    public virtual int GetMaxRange()
    {
      return 0;
    }

    /// <summary>
    /// 追い出された域が使うアビリティモデルを作る
    /// </summary>
    public abstract BuildingAbilityModel GetUnsupportAbilityModel(DateTime time, string hash);
  }
}
