/*
 * City news log: CityLogModel holds optional banner and page paths and a list of LogModel entries.
 * Each entry carries a translated message, its time, a time color tag and, when present, a
 * category, an icon and a LogUserModel. LogUserModel is a minimal user view with an empty name and
 * no follow relations.
 */
using System;
using System.Collections.Generic;
namespace President.Models
{
    public class CityLogModel
    {
        [SerializableField("banner")][Optional]
        protected string m_bannerPath;

        [SerializableField("url")][Optional]
        protected string m_pagePath;

        /// <summary>
        /// Starts as an empty list, so a freshly constructed model never exposes a null log list.
        /// </summary>
        [SerializableField("logs")]
        protected List<LogModel> m_logs = new List<LogModel>();

        public CityLogModel()
        {
        }

        public List<LogModel> logs => m_logs;
        public string bannerPath => m_bannerPath;
        /// <summary>
        /// Falls back to "/news" when no page path was supplied.
        /// </summary>
        public string pagePath => m_pagePath ?? "/news";
    }

    public class LogModel
    {
        [SerializableField("message")]
        protected TranslateModel m_message;

        [SerializableField("actionTime")]
        protected DateTime m_time;

        [SerializableField("timeColorTag")]
        protected string m_timeColorTag;

        [SerializableField("category")][Optional]
        protected LogCategory m_category;

        [SerializableField("icon")][Optional]
        protected LogIcon m_icon;

        [SerializableField("user")][Optional]
        protected LogUserModel m_user;

        public LogModel()
        {
        }
        public LogModel(string message, DateTime time)
        {
            // Wraps the plain message in a TranslateModel with three empty strings.
            m_message = new TranslateModel(message, string.Empty, string.Empty, string.Empty);
            m_time = time;
        }

        /// <summary>
        /// The Optional attribute lets callers omit span, which then defaults to TimeSpan.Zero.
        /// </summary>
        public LogModel(string message, LogCategory category, LogIcon icon, [System.Runtime.InteropServices.Optional]TimeSpan span)
        {
            m_message = new TranslateModel(message, string.Empty, string.Empty, string.Empty);
            // Back-dates the entry: a span of five minutes stamps it five minutes before now.
            m_time = TimeProvider.time - span;
            m_category = category;
            m_icon = icon;
        }

        public string message => m_message.Value;
        public DateTime time => m_time;
        public string timeColorTag => m_timeColorTag;
        public LogCategory category => m_category;
        public LogIcon icon => m_icon;
        /// <summary>
        /// Exposed through the interface; null when the entry had no user.
        /// </summary>
        public IUserRelationshipModel user => m_user;
    }

    public class LogUserModel : IMinimumUserModel, IUserRelationshipModel
    {
        [SerializableField("userId")]
        protected int m_id;

        [SerializableField("region")]
        protected string m_region;

        [SerializableField("areaId", "areaId")]
        [Optional]
        protected XorInt m_areaId;

        public LogUserModel()
        {
        }

        public int id { get { return m_id; } set { m_id = value; } }
        /// <summary>
        /// No name is stored, so the name is always empty and both follow flags are always false.
        /// </summary>
        public string name { get { return string.Empty; } }
        public string region { get { return m_region; } set { m_region = value; } }
        public int areaId { get { return m_areaId; } set { m_areaId = value; } }
        public bool follow { get { return false; } }
        public bool follower { get { return false; } }
    }
}
