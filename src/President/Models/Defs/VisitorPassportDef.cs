/*
 * Defines a passport character by translated name and model path. It carries lists of cloth and
 * skin colors with a default for each, and a flag for whether the player can choose it. Static
 * helpers build zero-padded texture names per index. They also find the largest color list among
 * playable entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine;

namespace President.Models.Defs
{
	[StaticSerializable]
	public class VisitorPassportDef : Def<VisitorPassportDef>
	{
		[SerializableField("name", remarks : "UIに表示する名前")]
		protected TranslateModel m_name;
		public TranslateModel name
		{
			get { return m_name; }
		}

		[SerializableField("modelPath", remarks : "アセットバンドルのモデルパス")]
		protected TranslateModel m_modelPath;
		public string modelPath { get { return m_modelPath; } }

        [SerializableField("clothColors", remarks : "服の色　一覧")]
        protected List<VariationColor> m_clothColors = new List<VariationColor>();
        public List<VariationColor> clothColors
        {
            get { return m_clothColors; }
        }

        /// <summary>
        /// The field initializers give a cloth default of 1 and a skin default of 0, which stay
        /// whenever deserialization does not assign those fields.
        /// </summary>
        [SerializableField("defaultClothColor", remarks : "デフォールト服の色　一覧")]
        protected XorInt m_defaultClothColor = (XorInt)1;
        public int defaultClothColor { get { return (int)m_defaultClothColor; } }

        [SerializableField("skinColors", remarks : "肌の色　一覧")]
        protected List<VariationColor> m_skinColors = new List<VariationColor>();
        public List<VariationColor> skinColors
        {
            get { return m_skinColors; }
        }

        [SerializableField("defaultSkinColor", remarks : "デフォールト肌の色　一覧")]
        protected XorInt m_defaultSkinColor = (XorInt)0;
        public int defaultSkinColor { get { return (int)m_defaultSkinColor; } }

        [SerializableField("isPlayable", remarks : "プレヤーが選べるモブなのか")]
        protected bool m_isPlayable;
        public bool isPlayable { get { return m_isPlayable; } }


		/// <summary>
		/// Index 7 gives "07_chara_cloth" from clothTexPath and "07_chara_skin" from skinTexPath.
		/// </summary>
		public static string clothTexPath(int index) { return string.Format("{0}_chara_cloth", index.ToString("D2")); }
		public static string skinTexPath(int index) { return string.Format("{0}_chara_skin", index.ToString("D2")); }
        /// <summary>
        /// Only entries with isPlayable count toward the result. If none is playable, Max on the
        /// empty sequence throws InvalidOperationException, and the same holds for
        /// MaxClothVariationNum.
        /// </summary>
        public static int MaxSkinVariationNum() {
            return Def<VisitorPassportDef>.GetAll().Where(v => v.isPlayable).Select(v => v.skinColors.Count()).Max();
        }
        public static int MaxClothVariationNum() {
            return Def<VisitorPassportDef>.GetAll().Where(v => v.isPlayable).Select(v => v.clothColors.Count()).Max();
        }
	}
}
