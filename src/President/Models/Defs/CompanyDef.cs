/*
 * Describes a selectable company: its translated name and description, asset names for the icons
 * and secretary models, and an optional reward bundle. Two companies are fixed by id through the
 * Zach and Bill Refs. GetOpposite and the UserModel extensions compare against those ids to pick a
 * side. Deserialize requires name, id and every string key; description, recommendation and v are
 * read only when present.
 */
using System;
using System.Collections.Generic;

namespace President.Models.Defs
{
    [StaticSerializable]
    public class CompanyDef : Def<CompanyDef>
        , IStaticSerializable
    {
        /// <summary>
        /// Reward entry with its own id. Deserialize fills it through
        /// ObjSerializer.DeserializeImpl, not through a Deserialize method of its own.
        /// </summary>
        public class SelectCompanyRewardModel {
            [SerializableField("id", "ID")]
            private XorInt m_id;

            [SerializableField("rewards", "リワード")]
            private List<Reward> m_rewards;

            public SelectCompanyRewardModel() {
            }

            public int id {
                get { return m_id; }
            }

            public List<Reward> rewards {
                get { return m_rewards; }
            }
        }

        [SerializableField("name", "会社名")]
        private TranslateModel m_name;

        [SerializableField("description", "説明")]
        [Optional]
        private TranslateModel m_description;

        [SerializableField("tutorialLangPackSuffix", "チュートリアルLangPackのSuffix")]
        private string m_tutorialLangPackSuffix;

        [SerializableField("presidentIconName", "社長アイコンファイル名")]
        private string m_presidentIconName;

        [SerializableField("secretaryModelName", "秘書モデル名")]
        private string m_secretaryModelName;

        [SerializableField("secretaryIconName", "秘書アイコンファイル名")]
        private string m_secretaryIconName;

        [SerializableField("logoIcon", "会社ロゴアイコン")]
        private string m_logoIcon;
        
        [SerializableField("secretaryMobModelName", "秘書モブモデル名")]
        private string m_secretaryMobModelName;

        /// <summary>
        /// Stays null when the recommendation key is absent, so callers of recommendation must
        /// handle null.
        /// </summary>
        [SerializableField("recommendation", "この会社を選択した場合のリワード")]
        [Optional]
        private SelectCompanyRewardModel m_recommendation;

        /// <summary>
        /// Fixed ids: Zach is 1 and Bill is 2. GetOpposite and the UserModel extensions depend on
        /// these values.
        /// </summary>
        public static readonly Def<CompanyDef>.Ref Zach = new Def<CompanyDef>.Ref(1);
        public static readonly Def<CompanyDef>.Ref Bill = new Def<CompanyDef>.Ref(2);

        public CompanyDef() {
        }

        void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
            var dict = o as Dictionary<string, object>;
            object fieldObject = null;
            fieldObject = dict["name"];
            m_name = (TranslateModel)(ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), fieldObject));
            // When description is absent, m_description stays null, and the description property
            // still applies its cast to that null.
            if(dict.TryGetValue("description", out fieldObject)) {
                m_description = (TranslateModel)(ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), fieldObject));
            }
            fieldObject = dict["tutorialLangPackSuffix"];
            // A value that is already a string is used as is; anything else goes through
            // DeserializeImpl to become a string. The next five keys follow the same pattern.
            m_tutorialLangPackSuffix = fieldObject is string ? (fieldObject) as string : (string)(ObjSerializer.DeserializeImpl(ctx, typeof(string), fieldObject));
            fieldObject = dict["presidentIconName"];
            m_presidentIconName = fieldObject is string ? (fieldObject) as string : (string)(ObjSerializer.DeserializeImpl(ctx, typeof(string), fieldObject));
            fieldObject = dict["secretaryModelName"];
            m_secretaryModelName = fieldObject is string ? (fieldObject) as string : (string)(ObjSerializer.DeserializeImpl(ctx, typeof(string), fieldObject));
            fieldObject = dict["secretaryIconName"];
            m_secretaryIconName = fieldObject is string ? (fieldObject) as string : (string)(ObjSerializer.DeserializeImpl(ctx, typeof(string), fieldObject));
            fieldObject = dict["logoIcon"];
            m_logoIcon = fieldObject is string ? (fieldObject) as string : (string)(ObjSerializer.DeserializeImpl(ctx, typeof(string), fieldObject));
            fieldObject = dict["secretaryMobModelName"];
            m_secretaryMobModelName = fieldObject is string ? (fieldObject) as string : (string)(ObjSerializer.DeserializeImpl(ctx, typeof(string), fieldObject));
            if(dict.TryGetValue("recommendation", out fieldObject)) {
                m_recommendation = (SelectCompanyRewardModel)(ObjSerializer.DeserializeImpl(ctx, typeof(SelectCompanyRewardModel), fieldObject));
            }
            fieldObject = dict["id"];
            m_id = new XorInt(System.Convert.ToInt32(fieldObject), ctx);
            if(dict.TryGetValue("v", out fieldObject)) 
            {
                m_compatibleVersion = new XorInt(Convert.ToInt32(fieldObject), ctx);
            }
        }

        /// <summary>
        /// 会社名
        /// </summary>
        public string name {
            get { return (string)m_name; }
        }

        /// <summary>
        /// 説明
        /// </summary>
        public string description {
            get { return (string)m_description; }
        }

        /// <summary>
        /// チュートリアルLangPackのSuffix
        /// </summary>
        public string tutorialLangPackSuffix {
            get { return m_tutorialLangPackSuffix; }
        }

        /// <summary>
        /// 社長アイコンファイル名
        /// </summary>
        public string presidentIconName {
            get { return m_presidentIconName; }
        }

        /// <summary>
        /// 秘書モデル名
        /// </summary>
        public string secretaryModelName {
            get { return m_secretaryModelName; }
        }

        /// <summary>
        /// 秘書アイコンファイル名
        /// </summary>
        public string secretaryIconName {
            get { return m_secretaryIconName; }
        }

        public string logoIcon {
            get { return m_logoIcon; }
        }

        public string secretaryMobModelName {
            get { return m_secretaryMobModelName; }
        }

        public SelectCompanyRewardModel recommendation {
            get { return m_recommendation; }
        }

        /// <summary>
        /// Bill gives Zach, and every other id, Zach included, gives Bill. A company with any
        /// further id would also map to Bill.
        /// </summary>
        public CompanyDef GetOpposite() {
            if(id == Bill.id) {
                return Zach.Value;
            }

            return Bill.Value;
        }
    }

    public static class CompanyDefExtensions {
        public static bool IsBillCompany(this UserModel user) {
            // Only ids are compared, so a user whose company is neither of the two gets false from
            // both checks.
            return user.company.id == CompanyDef.Bill.id;
        }

        public static bool IsZachCompany(this UserModel user) {
            return user.company.id == CompanyDef.Zach.id;
        }

        /// <summary>
        /// Any user outside the Bill company gets the Zach secretary string, not only Zach users.
        /// </summary>
        public static string GetSecretaryName(this UserModel user) {
            return GameString.GetString(IsBillCompany(user) ? Message.Common_msg.Parameter_BillSecretary : Message.Common_msg.Parameter_ZachSecretary);
        }
    }
}
