/*
 * Defines a fishing course: the building parameter it belongs to, the time it takes, its name and
 * an optional ship mob layer name. Deserialize stores the building parameter as a Ref built from
 * an id. The buildingParam property returns that Ref's Value on each read.
 */
using System;
using System.Collections.Generic;
using Message;

namespace President.Models.Defs
{
  [StaticSerializable]
  public class FishingDef : Def<FishingDef>, IStaticSerializable, IBelongsToBuildingParameter
  {
    // 釣りのコース
    [SerializableField("buildingParamId")]
    protected Def<BuildingParameterDef>.Ref m_buildingParam;

    // 釣りに必要な時間
    [SerializableField( "fishingTime", "必要な時間" )]
    protected ScalableTimeSpan m_fishingTime;

    // 釣りのコース名
    [SerializableField("name", "コース名")]
    protected TranslateModel m_name ;

    // 船Mobレイヤーの名前
    [Optional]
    [SerializableField("shipMobName")]
    protected string m_shipMobName = string.Empty;

    void IStaticSerializable.Deserialize( SerializationContext ctx, object o )
    {
      var map = o as Dictionary<string, object>;
      object obj = null;

      obj = map[ "buildingParamId" ];
      m_buildingParam = new Def<BuildingParameterDef>.Ref( new XorInt( Convert.ToInt32( obj ), ctx ) );
      obj = map[ "fishingTime" ];
      m_fishingTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable( ctx, typeof( ScalableTimeSpan ), obj );
      obj = map[ "name" ];
      m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable( ctx, typeof( TranslateModel ), obj );
      if ( map.TryGetValue( "shipMobName", out obj ) )
      {
        // A plain string is used as it is. Any other value goes through
        // ObjSerializer.DeserializeImpl and is cast to string.
        m_shipMobName = obj is string ? obj as string : (string)ObjSerializer.DeserializeImpl( ctx, typeof( string ), obj );
      }

      obj = map[ "id" ];
      m_id = new XorInt( Convert.ToInt32( obj ), ctx );
      if ( map.TryGetValue( "v", out obj ) )
      {
        m_compatibleVersion = new XorInt( Convert.ToInt32( obj ), ctx );
      }
    }

    // 釣りのコース
    public BuildingParameterDef buildingParam { get { return m_buildingParam.Value; } }
    // 必要な時間
    public ScalableTimeSpan fishingTime { get { return m_fishingTime; } }
    // 釣りのコース名
    public string name { get { return (string)m_name; } }
    // 船Mobレイヤー名
    public string shipMobName { get { return m_shipMobName; } }
  }
}
