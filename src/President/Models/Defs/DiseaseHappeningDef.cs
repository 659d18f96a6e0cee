/*
 * Loads a disease happening definition from a deserialized map and reports a range running from
 * zero up to its configured "range" value. Deserialize reads the same keys as the crime definition
 * except "subType". It fills only fields declared on RangedHappeningDef and HappeningDef.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Message;

namespace President.Models.Defs
{
  [SubClass( HappeningType.DISEASE )]
  [StaticSerializable]
  public class DiseaseHappeningDef : RangedHappeningDef, IStaticSerializable
  {
    /// <summary>
    /// Required keys are read with the indexer and throw KeyNotFoundException if absent: range,
    /// type, the three messages, color, transmitEffect, resolveSpeed and id. The keys
    /// happeningMobs, effectFileName and v are optional.
    /// </summary>
    void IStaticSerializable.Deserialize( SerializationContext ctx, object o )
    {
      var map = o as Dictionary<string, object>;
      object obj = null;

      obj = map[ "range" ];
      m_range = new XorInt( Convert.ToInt32( obj ), ctx );
      obj = map[ "type" ];
      m_type = (HappeningType)(int)ObjSerializer.DeserializeEnum( ctx, typeof( HappeningType ), obj );
      if ( map.TryGetValue( "happeningMobs", out obj ) )
      {
        // A non-list value, null included, sets m_mobs to null instead of throwing.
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
    /// Unlike the crime definition, the lower bound is fixed at zero, so a range of 4 spans 0 to 4.
    /// </summary>
    public override int GetMinRange()
    {
      return 0;
    }

    public override int GetMaxRange()
    {
      return (int)m_range;
    }

    /// <summary>
    /// Always throws InvalidOperationException; this happening type supplies no ability model.
    /// </summary>
    public override BuildingAbilityModel GetUnsupportAbilityModel( DateTime time, string hash )
    {
      throw new InvalidOperationException( "Disease can't available" );
    }

    public override string completeTitle
    {
      get { return ConstantsDef.Instance.virusCompleteTitle; }
    }
  }
}
