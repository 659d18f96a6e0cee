/*
 * Maps an area to a grid of terrain types and decides whether a building footprint can sit on it.
 * Deserialize turns "tileData" nested integer lists into a FieldTypeData grid of FieldTypeDef
 * references, and GetArea finds an area's record through AreaFieldTypeIndexer. PlacableBuilding
 * walks the cells of a RectArea, rounds each to integer indices, and stops at the first cell that
 * is off the grid or whose terrain the building cannot use. FieldTypeData resolves its ids into
 * FieldTypeDef objects on the first read of fields and reuses that array afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MiniJSON;

namespace President.Models.Defs
{
    [StaticSerializable]
    public class AreaFieldTypeDef : Def<AreaFieldTypeDef>, IStaticSerializable
    {
        [SerializableField("areaId")]
        protected Def<AreaDef>.Ref m_area;

        [SerializableField("tileData")]
        private FieldTypeData m_maps;

        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dic = o as Dictionary<string, object>;
            object obj = null;
            obj = dic["areaId"];
            m_area = new Def<AreaDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
            obj = dic["tileData"];
            m_maps = (FieldTypeData)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(FieldTypeData), obj);
            obj = dic["id"];
            m_id = new XorInt(Convert.ToInt32(obj), ctx);
            if (dic.TryGetValue("v", out obj))
                m_compatibleVersion = new XorInt(Convert.ToInt32(obj), ctx);
        }

        public AreaDef area { get { return m_area.Value; } }

        /// <summary>
        /// Returns at the first failing cell, so the order in which RectArea enumerates its cells
        /// decides which failure is reported; an area that yields no cells gives Succeeded.
        /// </summary>
        public CheckPlacableResult PlacableBuilding(RectArea area, IHasBuildingDef def)
        {
            List<FieldTypeDef> terrainDefs = def.def.placableFieldType;

            // One two-element buffer is reused for every cell, since the grid lookups take
            // positions as int arrays of [x, y].
            int[] pos = new int[2];

            foreach (var v in area)
            {
                // Rounds to the nearest integer index, so a cell at 2.6 maps to column 3.
                pos[0] = Mathf.RoundToInt(v.x);
                pos[1] = Mathf.RoundToInt(v.y);
                // The bounds check comes first because GetFieldType throws
                // ArgumentOutOfRangeException for positions off the grid.
                if (!m_maps.InField(pos))
                {
                    return CheckPlacableResult.FailedByInviolableArea;
                }
                var data = m_maps.GetFieldType(pos);

                // 設置判定
                if (!terrainDefs.Contains(data))
                {
                    // Builds a failed result with all four flags false, carrying the
                    // CANNOT_PUT_BUILDING text filled in with the terrain's name.
                    return new CheckPlacableResult(false, false, false, false, Message.Common_msg.BUILD_ERROR_FAILED_BY_BUYABLE_LIMIT, string.Format(GameString.GetString(Message.Common_msg.CANNOT_PUT_BUILDING), data.name));
                }
            }
            return CheckPlacableResult.Succeeded;
        }

        public FieldTypeDef GetFieldType(int x, int y)
        {
            // Throws if the cell is off the grid, because it has no InField check of its own.
            return m_maps.GetFieldType(new []{x, y});
        }

        public static AreaFieldTypeDef GetArea(AreaDef area)
        {
            // Returns null when the indexer holds no record for this area.
            return Def<AreaFieldTypeDef>.Indexer<AreaFieldTypeIndexer>().Get(area);
        }

        [UnitTest]
        public static void Test()
        {
            // Builds a 2 by 4 grid of terrain ids 1 to 4, then loads four FieldTypeDef entries
            // with those ids so the grid's references can resolve.
            var fieldTable = Json.Deserialize("[[1,1,2,3],[1,2,3,4]]");
            var fieldTypeData = ObjSerializer.Deserialize<FieldTypeData>(fieldTable, null);
            var fieldTypeList = Json.Deserialize("[{\"id\":1,\"name\":\"陸\"},{\"id\":2,\"name\":\"海\"},{\"id\":3,\"name\":\"空\"},{\"id\":4,\"name\":\"砂\"}]");
            var fieldTypes = ObjSerializer.Deserialize<List<FieldTypeDef>>(fieldTypeList, null);
            Def<FieldTypeDef>.Load(fieldTypes);
        }

        /// <summary>
        /// ja: 文字列スプレッドシートから分割した二次元リストのindex付き保持クラス
        /// </summary>
        public class FieldTypeData : IObjSerializable, IObjDeserializable
        {
            /// <summary>
            /// ja: シリアライズに使用する配列
            /// </summary>
            private Def<FieldTypeDef>.Ref[,] m_fields;

            /// <summary>
            /// ja: グリッドの地形の配列
            /// </summary>
            public FieldTypeDef[,] fields
            {
                // The first read resolves every id through Ref.Value into m_fieldsTemp; later
                // reads return that same array without resolving again.
                get
                {
                    // m_fieldsがまだない
                    if (m_fields == null) return null;
                    // m_fieldsTempがない
                    if (m_fieldsTemp == null)
                    {
                        // m_fieldsTempを作る
                        m_fieldsTemp = new FieldTypeDef[m_fields.GetLength(0), m_fields.GetLength(1)];
                        // m_fieldsの全ての要素のidからm_fieldsTempにFieldTypeDefを作って格納
                        for (int i = 0; i < m_fields.GetLength(0); i++)
                            for (int j = 0; j < m_fields.GetLength(1); j++)
                                m_fieldsTemp[i, j] = m_fields[i, j].Value;
                    }
                    return m_fieldsTemp;
                }
            }

            /// <summary>
            /// ja: インデックス付き保持クラスがが保持する地形タイプの配列を保持する配列
            /// </summary>
            private FieldTypeDef[,] m_fieldsTemp;

            /// <summary>
            /// Writes the ids row by row as nested integer lists, the same shape Deserialize reads.
            /// </summary>
            public object Serialize(SerializationContext ctx)
            {
                var intarray = new List<List<int>>();
                for (int i = 0; i < m_fields.GetLength(0); i++)
                {
                    intarray.Add(new List<int>());
                    for (int j = 0; j < m_fields.GetLength(1); j++)
                    {
                        intarray[i].Add(m_fields[i, j].id);
                    }
                }
                return ObjSerializer.Serialize(intarray, ctx);
            }

            /// <summary>
            /// ja: 二次元リストにインクリメント保持
            /// </summary>
            public void Deserialize(SerializationContext ctx, object o)
            {
                var intarray = ObjSerializer.Deserialize<List<List<int>>>(o, ctx);
                // The array size comes from the row count and the first row's length, so
                // [[1,1,2,3],[1,2,3,4]] gives 2 by 4, and every row is expected to be as long as
                // the first.
                m_fields = new Def<FieldTypeDef>.Ref[intarray.Count, intarray[0].Count];
                for (int i = 0; i < intarray.Count; i++)
                {
                    for (int j = 0; j < intarray[i].Count; j ++)
                    {
                        m_fields[i, j] = new Def<FieldTypeDef>.Ref(new XorInt(intarray[i][j], ctx));
                    }
                }
            }

            /// <summary>
            /// ja: 取得
            /// </summary>
            /// <param name="pos">position[x, y]</param>
            public FieldTypeDef GetFieldType(int[] pos)
            {
                // A position must have exactly two entries, [x, y].
                if (pos.Length != 2)
                    throw new InvalidReferenceException("position format Error:" + pos);

                if (!InField(pos))
                    throw new ArgumentOutOfRangeException("position size Error:" + pos);

                // The first index picks the outer list and the second an entry inside it, so in
                // the test grid [1, 3] gives the terrain with id 4.
                return fields[pos[0], pos[1]];
            }

            public bool InField(int[] pos)
            {
                // Valid indices run from 0 up to, but not including, each dimension's length;
                // reading fields here can trigger the one-time resolve.
                return (pos[0] >= 0 && pos[1] >= 0 &&
                    pos[0] < fields.GetLength(0) && pos[1] < fields.GetLength(1));
            }
        }

    }
}
