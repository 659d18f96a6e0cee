/*
 * Holds a list of event models, filters them to the ones active now, and refreshes them from the
 * server when building actions happen. An event counts as current when VersionContext accepts its
 * compatibleVersion and TimeProvider.time lies within its start and end. Each building handler
 * picks the current BuildingEventModel entries triggered by the building parameter and, if any
 * match, starts a coroutine on the app's main instance that requests each one from the server;
 * each returned model is merged back through UpdateEvent.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using President.Models.Defs;


namespace President.Models
{
    public class Events: IObjSerializable, IObjDeserializable
    {
        private List<EventModel> m_events = new List<EventModel>();

        public Events() { }

        #region IObjSerializable, IObjDeserializable impl
        object IObjSerializable.Serialize(SerializationContext ctx)
        {
            return ObjSerializer.Serialize(m_events, ctx);
        }

        void IObjDeserializable.Deserialize(SerializationContext ctx, object o)
        {
            m_events = ObjSerializer.Deserialize<List<EventModel>>(o, ctx);
        }
        #endregion

        /// <summary>
        /// 現在有効なイベントを取得します
        /// </summary>
        /// <returns></returns>
        public IEnumerable<EventModel> GetCurrentEvents()
        {
            // The time is read once so every event is tested against the same instant; both bounds
            // are inclusive, so an event with endAt 100 is still current at time 100.
            var time = TimeProvider.time;
            // ToList copies the matches, so later UpdateEvent calls that change m_events do not
            // alter a sequence already returned.
            return this.m_events
                .Where(e => VersionContext.IsCompatibleWith(e.compatibleVersion))
                .Where(e => (e.startAt <= time && time <= e.endAt))
                .ToList();
        }

        /// <summary>
        /// イベントを更新します
        /// </summary>
        /// <param name="model"></param>
        public void UpdateEvent(EventModel model)
        {
            // The first event with the same id is replaced in place; an unknown id is appended, so
            // the list grows by one.
            for (int i = 0; i < m_events.Count; ++i)
            {
                if (m_events[i].id == model.id)
                {
                    m_events[i] = model;
                    return;
                }
            }

            m_events.Add(model);
        }

        #region 建設物系イベントハンドラー
        /// <summary>
        /// 建物完成イベント処理
        /// </summary>
        /// <param name="def"></param>
        public void CompleteBuilding(BuildingDef def)
        {
            // The triggered set is fixed by ToList before the coroutine starts, and no coroutine
            // starts when nothing matches.
            var events = GetCurrentEvents().OfType<BuildingEventModel>().Where(e => e.isTrigger(def.defaultParam)).ToList();
            if (events.Any())
            {
                President.App.Main.Instance.StartCoroutine(RequestEventModel(events));
            }
            
        }

        /// <summary>
        /// 建物Promoteイベント処理
        /// </summary>
        /// <param name="param"></param>
		public void PromoteBuilding(BuildingParameterDef param)
        {
            var events = GetCurrentEvents().OfType<BuildingEventModel>().Where(e => e.isTrigger(param)).ToList();
            if (events.Any())
            {
                President.App.Main.Instance.StartCoroutine(RequestEventModel(events));
            }
            
        }

        /// <summary>
        /// 倉庫売却イベント処理
        /// </summary>
        /// <param name="def"></param>
        public void StorageBuildingSell(BuildingDef def)
        {
            var events = GetCurrentEvents().OfType<BuildingEventModel>().Where(e => e.isTrigger(def.defaultParam)).ToList();
            if (events.Any())
            {
                President.App.Main.Instance.StartCoroutine(RequestEventModel(events));
            }
            
        }
        /// <summary>
        /// サーバに条件を通知して最新のイベントモデルを得る
        /// </summary>
        /// <param name="events">建物関連イベントリスト</param>
        private IEnumerator RequestEventModel(IEnumerable<BuildingEventModel> events)
        {
            foreach (var e in events)
            {
                // Events are requested one at a time in the order selected, each with the CAPTURE
                // type name, and each model the server returns is stored through UpdateEvent.
                yield return HttpManager.Instance.GetEventModel(e.id, EventType.CAPTURE.ToString(), model => UpdateEvent(model));
            }
        }

        #endregion

    }
}
