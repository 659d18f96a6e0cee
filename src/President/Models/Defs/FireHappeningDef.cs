/*
 * Loads the fire happening definition. It has no range, so it inherits HappeningDef's zero minimum
 * and maximum. Deserialize reads the shared happening keys and, unlike the ranged types, does not
 * read "range". GetUnsupportAbilityModel returns a new FireBuildingAbilityModel built from the
 * given time and hash.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Message;

namespace President.Models.Defs
{
  [StaticSerializable]
  [SubClass( HappeningType.FIRE )]
  public class FireHappeningDef : HappeningDef, IStaticSerializable
  {
    /// <summary>
    /// Missing required keys throw KeyNotFoundException. The keys happeningMobs, effectFileName and
    /// v are optional and leave their fields untouched when absent.
    /// </summary>
    void IStaticSerializable.Deserialize( SerializationContext ctx, object o )
    {
      var map = o as Dictionary<string, object>;
      object obj = null;
      obj = map[ "type" ];
      m_type = (HappeningType)(int)ObjSerializer.DeserializeEnum( ctx, typeof( HappeningType ), obj );
      if ( map.TryGetValue( "happeningMobs", out obj ) )
      {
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
    /// A new model is created on every call, so each call returns a separate instance for its time
    /// and hash.
    /// </summary>
    public override BuildingAbilityModel GetUnsupportAbilityModel( DateTime time, string hash )
    {
      return new FireBuildingAbilityModel( time, hash );
    }

    /// <summary>
    /// Reads the title from the ConstantsDef singleton on each access.
    /// </summary>
    public override string completeTitle
    {
      get { return ConstantsDef.Instance.fireCompleteTitle; }
    }
  }
}
