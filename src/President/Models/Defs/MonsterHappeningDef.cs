/*
 * Loads a monster happening definition, which adds a size and a free-form subtype string to the
 * shared happening fields. Deserialize reads the optional "size" and "subType" keys first, then
 * the same base keys as the other happening types. GetUnsupportAbilityModel returns a new
 * MonsterBrokenBuildingAbilityModel. IsTargetBuilding tests a building by its type id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Message;


namespace President.Models.Defs
{
  [SubClass( HappeningType.MONSTER )]
  [StaticSerializable]
  public class MonsterHappeningDef : HappeningDef, IStaticSerializable
  {
    // サイズ
    [TemporaryOptional]
    [SerializableField( "size" )]
    protected XorInt m_size = (XorInt)2;
    // サブタイプ
    [SerializableField( "subType", "種別詳細(腹ぺことキング等" )]
    [TemporaryOptional]
    protected string m_subType;


    void IStaticSerializable.Deserialize( SerializationContext ctx, object o )
    {
      var map = o as Dictionary<string, object>;
      object obj = null;

      // Missing required keys such as "type", "color" or "id" throw KeyNotFoundException; optional
      // keys leave their fields unchanged when absent.
      if ( map.TryGetValue( "size", out obj ) )
      {
        m_size = new XorInt( Convert.ToInt32( obj ), ctx );
      }
      if ( map.TryGetValue( "subType", out obj ) )
      {
        // A plain string value is used directly. Anything else goes through
        // ObjSerializer.DeserializeImpl and is cast to string.
        m_subType = obj is string ? obj as string : (string)ObjSerializer.DeserializeImpl( ctx, typeof( string ), obj );
      }
      obj = map[ "type" ];
      m_type = (HappeningType)(int)ObjSerializer.DeserializeEnum( ctx, typeof( HappeningType ), obj );
      if ( map.TryGetValue( "happeningMobs", out obj ) )
      {
        // A value that is present but is not a list sets m_mobs to null.
        var list = obj as System.Collections.IList;
        if ( list == null )
        {
          m_mobs = null;
        }
        else
        {
          m_mobs = new List<HappeningMobModel>( list.Count );
          for ( int i = 0 ; i < list.Count ; ++i )
          {
            var value = (HappeningMobModel)ObjSerializer.DeserializeImpl( ctx, typeof( HappeningMobModel ), list[ i ] );
            m_mobs.Add( value );
          }
        }
      }
      obj = map[ "badStatusMsg" ];
      m_badStatusMsg = (Common_msg)(int)ObjSerializer.DeserializeEnum( ctx, typeof( Common_msg ), obj );
      obj = map[ "warningMsg" ];
      m_warningMsg = (Common_msg)(int)ObjSerializer.DeserializeEnum( ctx, typeof( Common_msg ), obj );
      obj = map[ "rescuingMsg" ];
      m_rescuingMsg = (Common_msg)(int)ObjSerializer.DeserializeEnum( ctx, typeof( Common_msg ), obj );
      obj = map[ "color" ];
      m_color = (ColorModel)ObjSerializer.DeserializeIObjSerializable( ctx, typeof( ColorModel ), obj );
      obj = map[ "transmitEffect" ];
      m_transmitEffect = Convert.ToBoolean( obj );
      obj = map[ "resolveSpeed" ];
      m_reserveSpeed = new XorInt( Convert.ToInt32( obj ), ctx );
      if ( map.TryGetValue( "effectFileName", out obj ) )
      {
        m_effectFileName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable( ctx, typeof( TranslateModel ), obj );
      }

      obj = map[ "id" ];
      m_id = new XorInt( Convert.ToInt32( obj ), ctx );
      if ( map.TryGetValue( "v", out obj ) )
      {
        m_compatibleVersion = new XorInt( Convert.ToInt32( obj ), ctx );
      }
    }

    /// <summary>
    /// モンスターのサイズ（小中大特）
    /// </summary>
    public int size { get { return (int)m_size; } }

    /// <summary>
    /// 種族
    /// </summary>
    public string subType { get { return m_subType; } }

    /// <summary>
    /// Builds a new model from the given time and hash on each call.
    /// </summary>
    public override BuildingAbilityModel GetUnsupportAbilityModel( DateTime time, string hash )
    {
      return new MonsterBrokenBuildingAbilityModel( time, hash );
    }

    public override string completeTitle
    {
      // Returns the same ConstantsDef title as the fire definition.
      get { return ConstantsDef.Instance.fireCompleteTitle; }
    }

    /// <summary>
    /// True only when the building definition's type id equals 1; the happening's target types from
    /// HappeningTargetDef are not consulted.
    /// </summary>
    public bool IsTargetBuilding( BuildingModel building )
    {
      return building.def.type.id == 1;
    }
  }
}
