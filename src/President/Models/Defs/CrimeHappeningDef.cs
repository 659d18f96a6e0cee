/*
 * Loads a crime happening definition from a deserialized key-value map and exposes its damage
 * size, a fixed range and its completion title. Deserialize fills its own subType field and also
 * every field inherited from RangedHappeningDef and HappeningDef. The keys it reads must therefore
 * stay in step with the SerializableField attributes on all three classes. Minimum and maximum
 * range both read the same range value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Message;

namespace President.Models.Defs
{
  [StaticSerializable]
  [SubClass( HappeningType.CRIME )]
  public class CrimeHappeningDef : RangedHappeningDef, IStaticSerializable
  {
    // ハプニングの被害度合い
    [TemporaryOptional]
    [SerializableField( "subType", "度合い" )]
    protected HappeningSize m_subType;

    /// <summary>
    /// Keys read with the indexer are required and throw KeyNotFoundException when missing. Keys
    /// read with TryGetValue are optional and leave their field untouched when absent. The
    /// "resolveSpeed" key is stored in m_reserveSpeed.
    /// </summary>
    void IStaticSerializable.Deserialize( SerializationContext ctx, object o )
    {
      var map = o as Dictionary<string, object>;
      object obj = null;

      if ( map.TryGetValue( "subType", out obj ) )
      {
        m_subType = (HappeningSize)(int)ObjSerializer.DeserializeEnum( ctx, typeof( HappeningSize ), obj );
      }
      obj = map[ "range" ];
      m_range = new XorInt( Convert.ToInt32( obj ), ctx );
      obj = map[ "type" ];
      m_type = (HappeningType)(int)ObjSerializer.DeserializeEnum( ctx, typeof( HappeningType ), obj );
      if ( map.TryGetValue( "happeningMobs", out obj ) )
      {
        // A value that is present but is not a list, such as null, clears m_mobs instead of
        // failing. List elements are deserialized and added in their original order.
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

    public HappeningSize subType { get { return m_subType; } }

    /// <summary>
    /// Returns the same value as GetMaxRange, so a crime's reach is one fixed distance; with a
    /// range of 3, both methods return 3.
    /// </summary>
    public override int GetMinRange()
    {
      return (int)m_range;
    }

    public override int GetMaxRange()
    {
      return (int)m_range;
    }

    /// <summary>
    /// Always throws InvalidOperationException, so callers must never ask a crime definition for
    /// this model.
    /// </summary>
    public override BuildingAbilityModel GetUnsupportAbilityModel( DateTime time, string hash )
    {
      throw new InvalidOperationException( "Crime can't available" );
    }

    public override string completeTitle
    {
      get { return ConstantsDef.Instance.crimeCompleteTitle; }
    }
  }
}
