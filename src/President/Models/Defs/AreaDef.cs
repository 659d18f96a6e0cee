/*
 * Defines a map area read from a string-keyed dictionary: its name, unlock level, appearance
 * point, grid position, initial and maximum RectArea sizes, asset file name, and optional logo,
 * sounds, buyable-limit groups and transportation image. Deserialize indexes required keys
 * directly and reads optional ones through TryGetValue, so an absent optional key leaves the field
 * at its initializer. The properties turn stored values into strings, sprite representations and
 * an asset location. GetNeighborings and GetAt walk the eight grid cells around an area by
 * matching positions across every loaded AreaDef.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Models.Defs
{
    [StaticSerializable]
    public class AreaDef : Def<AreaDef>, IStaticSerializable
    {
        [SerializableField("name")]
        protected TranslateModel m_name;

        /// <summary>
        /// The referenced level's id doubles as the unlock level: openLevel returns m_level.id
        /// without resolving the LevelDef.
        /// </summary>
        [SerializableField("levelId", direction: "レベル")]
        protected Def<LevelDef>.Ref m_level;

        /// <summary>
        /// エリア出現ポイント
        /// </summary>
        [SerializableField("point", direction: "ポイント")]
        protected XorInt m_point;

        /// <summary>
        /// マップ上のX位置
        /// </summary>
        [SerializableField("x", direction: "map position")]
        protected XorInt m_x;

        /// <summary>
        /// マップ上のY位置
        /// </summary>
        [SerializableField("y", direction: "map position")]
        protected XorInt m_y;

        [SerializableField("initialSize", direction:"初期サイズ")] 
        protected RectArea m_initialSize;
        
        [SerializableField("maxSize", direction:"最大サイズ")] 
        protected RectArea m_maxSize;

        [SerializableField("fileName")] 
        protected TranslateModel m_fileName;

        [SerializableField("iconName")] 
        [Optional]
        protected TranslateModel m_logoImage;

        [SerializableField("soundNames")] 
        [TemporaryOptional]
        protected List<TranslateModel> m_soundNames;

        [SerializableField("buyableLimitGroups")]
        [Optional]
        protected List<AreaBuyableLimitModel> m_areaBuyableLimit;
        
        [SerializableField("transportationImage")]
        [Optional]
        protected string m_transportationImage = "AirPlane003";
        
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dic = o as Dictionary<string, object>;
            object obj = null;
            obj = dic["name"];
            m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
            obj = dic["levelId"];
            m_level = new Def<LevelDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
            obj = dic["point"];
            m_point = new XorInt(Convert.ToInt32(obj), ctx);
            obj = dic["x"];
            m_x = new XorInt(Convert.ToInt32(obj), ctx);
            obj = dic["y"];
            m_y = new XorInt(Convert.ToInt32(obj), ctx);
            obj = dic["initialSize"];
            m_initialSize = (RectArea)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(RectArea), obj);
            obj = dic["maxSize"];
            m_maxSize = (RectArea)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(RectArea), obj);
            obj = dic["fileName"];
            m_fileName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
            if (dic.TryGetValue("iconName", out obj))
                m_logoImage = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
            // The else below binds to the inner if, so a soundNames value that is not a list sets
            // the field to null, while an absent key leaves the field unchanged.
            if (dic.TryGetValue("soundNames", out obj))
            if (obj is IList) { 
                // The list is sized up front to the element count, and each element goes through
                // the TranslateModel deserializer in order.
                m_soundNames = new List<TranslateModel>(((ICollection)obj).Count); 
                foreach (var elem  in ((IList)obj)) {
                    var t = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), elem);
                    m_soundNames.Add(t);
                }
            } else { m_soundNames = null; }

            // Same shape as soundNames: an absent key leaves the field unchanged, a non-list value
            // nulls it, and elements go through DeserializeImpl into AreaBuyableLimitModel.
            if (dic.TryGetValue("buyableLimitGroups", out obj))
            if (obj is IList) { m_areaBuyableLimit = new List<AreaBuyableLimitModel>(((ICollection)obj).Count); foreach (var elem  in ((IList)obj)) {
                    var t = (AreaBuyableLimitModel)(ObjSerializer.DeserializeImpl(ctx, typeof(AreaBuyableLimitModel), elem));
                    m_areaBuyableLimit.Add(t);
                }
            } else { m_areaBuyableLimit = null; }
            // A string is used as is; any other value goes through DeserializeImpl and is cast to
            // string.
            if (dic.TryGetValue("transportationImage", out obj))
                m_transportationImage = obj is string ? (string)obj : ((string)(ObjSerializer.DeserializeImpl(ctx, typeof(string), obj)));

            // The id is required and read after the area-specific fields; only the compatible
            // version "v" may be missing.
            obj = dic["id"];
            m_id = new XorInt(Convert.ToInt32(obj), ctx);
            if (dic.TryGetValue("v", out obj))
                m_compatibleVersion = new XorInt(Convert.ToInt32(obj), ctx);
        }

        // 定義のプロパティ

        /// <summary>
        /// エリア名
        /// </summary>
        public string name { get { return m_name; } }

        /// <summary>
        /// 解禁レベル定義
        /// </summary>
        public LevelDef level { get { return m_level.Value; } }

        /// <summary>
        /// エリア解禁に必要なレベル
        /// </summary>
        public int openLevel { get { return m_level.id; } }

        /// <summary>
        /// エリア出現ポイント
        /// </summary>
        public int point { get { return m_point; } }

        /// <summary>
        /// マップ上のX位置
        /// </summary>
        public int x { get { return m_x; } }

        /// <summary>
        /// マップ上のY位置
        /// </summary>
        public int y { get { return m_y; } }

        /// <summary>
        /// 初期サイズ
        /// </summary>
        public RectArea initialSize { get { return m_initialSize; } }

        /// <summary>
        /// 最大サイズ
        /// </summary>
        public RectArea maxSize { get { return m_maxSize; } }

        /// <summary>
        /// Returns the file name through TranslateModel's conversion to string; assetLocation
        /// builds on this value.
        /// </summary>
        public string resource { get { return m_fileName; } }

        /// <summary>
        /// Builds a prefab-bundle location in the "Map" bundle from the file name on every read.
        /// </summary>
        public AssetLocation assetLocation { get { return AssetLocation.PrefabBundle("Map", resource); } }

        /// <summary>
        /// エリアのロゴ画像
        /// </summary>
        public SpriteRepresentation logoImage {
            // Wraps the optional icon name as a logo sprite each time it is read.
            get { return SpriteRepresentation.Logo(m_logoImage); }
        }

        /// <summary>
        /// 読み込み音声ファイル名
        /// </summary>
        public List<string> soundFileNames {
            // Builds a new list on each read: null or empty storage gives an empty list, otherwise
            // each TranslateModel's Value in stored order, so two entries give two strings.
            get { return m_soundNames.IsNullOrEmpty() ?  Enumerable.Empty<string>().ToList() : m_soundNames.Select(x => x.Value).ToList(); }
        }

        public List<AreaBuyableLimitModel> areaBuyableLimit
        {
            // Hands back the stored list itself, which stays null when the data had no list.
            get { return m_areaBuyableLimit; }
        }
        
        /// <summary>
        /// 輸送エリア用アイコンファイル名
        /// </summary>
        public SpriteRepresentation transportationImage
        {
            // Wraps the stored name, or the "AirPlane003" default, as a common sprite on each
            // read.
            get { return SpriteRepresentation.Common(m_transportationImage); }
        }
        
        public Vector2 position
        {
            // Converts the integer map coordinates to floats; GetAt compares these vectors for
            // equality.
            get { return new Vector2(m_x, m_y); }
        }

        /// <summary>
        /// Offsets to the eight surrounding cells, diagonals included, listed in a fixed ring order
        /// that starts at (-1, -1) and goes around back to (-1, 0).
        /// </summary>
        private static readonly Vector2[] neighborings = new Vector2[]{
            new Vector2(-1f, -1f),
            new Vector2(0f, -1f),
            new Vector2(1f, -1f),
            new Vector2(1f, 0f),
            new Vector2(1f, 1f),
            new Vector2(0f, 1f),
            new Vector2(-1f, 1f),
            new Vector2(-1f, 0f)
        };

        /// <summary>
        /// Lazy iterator: each neighbour is looked up only when reached, and because GetAt uses
        /// First, reaching an offset with no area at that position throws
        /// InvalidOperationException.
        /// </summary>
        public IEnumerable<AreaDef> GetNeighborings()
        {
            foreach (var n in neighborings)
                yield return GetAt(this.position + n);
        }

        public static AreaDef GetAt(Vector2 pos)
        {
            // Scans every loaded area and compares the vectors for equality; if two areas share a
            // position, the first in GetAll order wins, and no match throws.
            return Def<AreaDef>.GetAll().First(x => x.position == pos);
        }
    }
}
