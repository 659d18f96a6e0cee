/*
 * Request for a page of the player ranking, whose response carries the ranked users, the ranking
 * end time and a banner. The constructor turns the ranking type, the last-week flag and an
 * optional company into the integer post parameters.
 */
using System;
using System.Collections.Generic;
using President.Models.Defs;
using President.Networking;

namespace President.Models.Apis
{
    [EntryPoint("/ranking/list")]
    public class PlayerRankingAllList : Api<PlayerRankingAllList.Response>
    {
        public enum Type
        {
            /// <summary>
            /// Values start at 1, so COMPANY is 2 and FRIEND is 3 when cast for the type parameter.
            /// </summary>
            ALL = 1,
            COMPANY,
            FRIEND,
        }

        public class Response
        {
            // ユーザーランキングのリスト
            [SerializableField("userRankingList")]
            public List<UserRankModel> users;

            // ランキング終了日時
            [SerializableField("endAt")]
            public DateTime endAt;

            // ランキング上部表示部分情報(バナー、テキスト）
            [SerializableField("banner")]
            public BannerModel banner;
        }

        public class BannerModel
        {
            // 画像テキスト
            [SerializableField("path")]
            protected string m_image;
            /// <summary>
            /// Returns null for a null or empty path, so callers must check before showing the
            /// banner image.
            /// </summary>
            public SpriteRepresentation image { get { return string.IsNullOrEmpty(m_image) ? null : SpriteRepresentation.Common(m_image); } }
        }

        [PostParam("type")]
        protected int m_type;

        public int type { get { return m_type; } set { m_type = value; } }

        [PostParam("companyId")]
        protected int m_companyId;
        public int companyId { get { return m_companyId; } set { m_companyId = value; } }

        /// <summary>
        /// Pages start at 1 unless set otherwise.
        /// </summary>
        [PostParam("page")]
        protected int m_page = 1;

        public int page { get { return m_page; } set { m_page = value; } }

        [PostParam("lastWeek")]
        protected int m_lastWeek;
        public int lastWeek {
            get { return m_lastWeek; }
            set { m_lastWeek = value; }
        }

        public PlayerRankingAllList(Type type, bool lastWeek, CompanyDef company = null)
        {
            m_type = (int)type;
            // Sent as 1 or 0; with no company the company id is 0.
            m_lastWeek = lastWeek ? 1 : 0;
            m_companyId = company != null ? company.id : 0;
        }
    }



}
