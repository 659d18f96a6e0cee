/*
 * Holds a tip's translated title and description plus a link to a level definition, and picks a
 * random tip for the player's level as read from player preferences.
 */
using President.App;
using UnityEngine;
using System.Linq.Expressions;
using System.Linq;

namespace President.Models.Defs
{
    [StaticSerializable]
    public class TipDef : Def<TipDef>
    {
        [SerializableField("title")]
        protected TranslateModel m_title;
        [SerializableField("levelId")]
        protected Def<LevelDef>.Ref m_level;
        [SerializableField("description")]
        protected TranslateModel m_description;

        public string title
        {
            get { return m_title; }
        }

        public LevelDef level
        {
            get { return m_level.Value; }
        }

        public string description
        {
            get { return m_description; }
        }

        public static TipDef GetRandom()
        {
            var level = Main.Instance.playerPrefsModel.Level;
            var targets = Def<TipDef>.GetAll();
            // プレイヤーのレベル以下どれがあるか
            var any = targets.Any((x)=>{return x.level.id <= level;});
            // If no tip has a level id at or below the player's level, the filter is skipped and
            // the pick is made from all tips, not from an empty set.
            if (any) {
                targets = targets.Where((x)=>{return x.level.id <= level;});
            }
            return targets.Choose(null);
        }
    }
}
