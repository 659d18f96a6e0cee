/*
 * Holds the name, image, build costs and times, and level-up costs and times of a field
 * definition, filled from a deserialized map. Deserialize reads each SerializableField key into
 * its XorInt or model field. The public properties convert those fields back to plain ints and
 * strings on every read. Only "levelingTime" and the version key "v" may be missing from the map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Message;
using President.Models.Defs;

namespace President.Models.Defs
{
  [StaticSerializable]
  public class FieldDef : Def<FieldDef>, IStaticSerializable
  {
    // 畑の名前
    [SerializableField( "name" )]
    TranslateModel m_name;

    // 畑の説明
    [SerializableField( "description" )]
    protected TranslateModel m_description;

    // レベルアップに必要なコイン
    [SerializableField( "levelingCoin" )]
    XorInt m_levelingCoin;

    // 作成に必要なコイン
    [SerializableField( "needCoin" )]
    XorInt m_needCoin;

    // 作成に必要なサポート
    [SerializableField( "needSupport" )]
    XorInt m_needSupport;

    // 作成に必要な時間
    [SerializableField( "needTime" )]
    XorInt m_needTime;

    // レベルアップに必要な時間
    [Optional]
    [SerializableField( "levelingTime" )]
    XorInt m_levelingTime;

    // 畑の画像

    [SerializableField( "fileName" )]
    GraphicsResourceRepresentation m_fileName;

    /// <summary>
    /// Every key except levelingTime and v is read with the indexer, so a missing one throws
    /// KeyNotFoundException. Convert.ToInt32 accepts numeric strings and other numeric types, and
    /// yields 0 for a null value.
    /// </summary>
    void IStaticSerializable.Deserialize( SerializationContext ctx, object o )
    {
      var map = o as Dictionary<string, object>;
      object obj = null;

      obj = map[ "name" ];
      m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable( ctx, typeof( TranslateModel ), obj );
      obj = map[ "description" ];
      m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable( ctx, typeof( TranslateModel ), obj );
      obj = map[ "levelingCoin" ];
      m_levelingCoin = new XorInt( Convert.ToInt32( obj ), ctx );
      obj = map[ "needCoin" ];
      m_needCoin = new XorInt( Convert.ToInt32( obj ), ctx );
      obj = map[ "needSupport" ];
      m_needSupport = new XorInt( Convert.ToInt32( obj ), ctx );
      obj = map[ "needTime" ];
      m_needTime = new XorInt( Convert.ToInt32( obj ), ctx );
      if ( map.TryGetValue( "levelingTime", out obj ) )
      {
        m_levelingTime = new XorInt( Convert.ToInt32( obj ), ctx );
      }
      obj = map[ "fileName" ];
      m_fileName = (GraphicsResourceRepresentation)ObjSerializer.DeserializeIObjSerializable( ctx, typeof( GraphicsResourceRepresentation ), obj );

      // "id" and "v" fill fields declared on Def<FieldDef>, and they are read after the field's
      // own keys.
      obj = map[ "id" ];
      m_id = new XorInt( Convert.ToInt32( obj ), ctx );
      if ( map.TryGetValue( "v", out obj ) )
      {
        m_compatibleVersion = new XorInt( Convert.ToInt32( obj ), ctx );
      }
    }

    // 畑の名前
    public string name { get { return (string)m_name; } }
    // レベルアップ時に必要なコイン
    public int levelingCoin { get { return (int)m_levelingCoin; } }
    // 建設時に必要なコイン
    public int needCoin { get { return (int)m_needCoin; } }
    // 建設時に必要なサポート
    public int needSupport { get { return (int)m_needSupport; } }
    // 建設時に必要な時間
    public int needTime { get { return (int)m_needTime; } }
    // レベルアップ時に必要な時間
    public int levelingTime { get { return (int)m_levelingTime; } }
    // 畑の画像
    public GraphicsResourceRepresentation image { get { return m_fileName; } }
  }
}
