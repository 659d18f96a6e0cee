/*
 * Describes a field type by its name, a water flag and an icon, read from a deserialized map. Only
 * the "name" and "id" keys are required.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Message;
using President.Models.Defs;

namespace President.Models.Defs
{
  [StaticSerializable]
  public class FieldTypeDef : Def<FieldTypeDef>, IStaticSerializable
  {


    // 作物の象形文字
    [SerializableField( "name" )]
    TranslateModel m_name;

    // 畑が水場か否か
    [TemporaryOptional]
    [SerializableField( "isWater" )]
    protected bool m_isWater = false;

    // 畑の属性画像
    [TemporaryOptional]
    [SerializableField( "icon", "属性アイコン" )]
    protected TranslateModel m_icon;

    void IStaticSerializable.Deserialize( SerializationContext ctx, object o )
    {
      var map = o as Dictionary<string, object>;
      object obj = null;

      obj = map[ "name" ];
      m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable( ctx, typeof( TranslateModel ), obj );
      if ( map.TryGetValue( "isWater", out obj ) )
      {
        m_isWater = Convert.ToBoolean( obj );
      }
      if ( map.TryGetValue( "icon", out obj ) )
      {
        m_icon = (TranslateModel)ObjSerializer.DeserializeIObjSerializable( ctx, typeof( TranslateModel ), obj );
      }

      obj = map[ "id" ];
      m_id = new XorInt( Convert.ToInt32( obj ), ctx );
      if ( map.TryGetValue( "v", out obj ) )
      {
        m_compatibleVersion = new XorInt( Convert.ToInt32( obj ), ctx );
      }
    }


    // 作物の象形文字
    public string name { get { return (string)m_name; } }
    // 畑が水場か否か
    public bool isWater { get { return m_isWater; } }
    // 畑の属性画像
    public SpriteRepresentation icon{ get{ return SpriteRepresentation.Common((string)m_icon);}}
  }
}
