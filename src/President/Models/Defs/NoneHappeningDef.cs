/*
 * Defines the NONE happening type, which carries the shared happening fields but no behavior of
 * its own. Deserialize reads the same keys as the fire definition, so a NONE entry still needs
 * type, the three messages, color, transmitEffect, resolveSpeed and id. Its ability model is null
 * and its completion title is empty, so callers that use either one must handle those values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Message;

namespace President.Models.Defs
{
  [SubClass( HappeningType.NONE )]
  [StaticSerializable]
  public class NoneHappeningDef : HappeningDef, IStaticSerializable
  {
    /// <summary>
    /// The indexer throws KeyNotFoundException for a missing required key; happeningMobs,
    /// effectFileName and v are optional.
    /// </summary>
    void IStaticSerializable.Deserialize( SerializationContext ctx, object o )
    {
      var map = o as Dictionary<string, object>;
      object obj = null;

      obj = map[ "type" ];
      m_type = (HappeningType)(int)ObjSerializer.DeserializeEnum( ctx, typeof( HappeningType ), obj );
      if ( map.TryGetValue( "happeningMobs", out obj ) )
      {
        // A non-list value, null included, leaves m_mobs null.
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
    /// Returns null instead of throwing, unlike the crime and disease definitions.
    /// </summary>
    public override BuildingAbilityModel GetUnsupportAbilityModel( DateTime time, string hash )
    {
      return null;
    }

    public override string completeTitle
    {
      get { return string.Empty; }
    }
  }
}
