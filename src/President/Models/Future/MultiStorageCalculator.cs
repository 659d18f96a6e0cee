/*
 * Schedules storage updates for the session user from its reserved storage buildings and
 * remembers, across restarts, when the last update ran. The last-run time is kept in PlayerPrefs
 * as DateTime ticks; Load reads it at construction and passes it to
 * MoveAlreadyDisplayedReservedBuildings. GetNextEvent can only pull m_next earlier, and Take runs
 * UpdateStorageInPvP, resets m_next and saves the new last-run time.
 */
using System;
using President.Models.Future;

using UnityEngine;

namespace President.Models.Future
{
    public class MultiStorageCalculator : Takable<UserModel>
    {
        protected Session m_session;
        /// <summary>
        /// Earliest pending time found so far; it stays at DateTime.MaxValue, the same time as
        /// Never, until a reserved building gives an earlier one.
        /// </summary>
        protected DateTime m_next = DateTime.MaxValue;
        protected DateTime m_last = DateTime.MinValue;

        private static readonly string LAST_UPDATE_KEY = "rumble_us_time";

        public MultiStorageCalculator(Session session)
        {
            m_session = session;
            // Load uses m_session.user, so m_session must be assigned first.
            Load();
        }

        protected override void Take(UserModel context)
        {
            if (context != null)
            {
                context.UpdateStorageInPvP();

                m_next = DateTime.MaxValue;
                m_last = TimeProvider.time;
                Save();
            }
        }

        protected override Event GetNextEvent()
        {
            DateTime next = DateTime.MaxValue;
            // reservedBuildings が null だったらやめる
            if (m_session.user.reservedBuildings == null)
                return Never;

            foreach (ReservedStorageBuildingModel item in m_session.user.reservedBuildings)
            {
                // Displayable items count only if they became visible after the last update; one
                // visible before now + 1 s schedules the update at now + 1 s, e.g. now 10:00:00
                // and displayedAt 10:00:00.5 give 10:00:01.
                if (item.displayable && m_last < item.displayedAt)
                {
                    // 今すぐ表示すべきかチェックする
                    if (item.displayedAt < TimeProvider.time.AddSeconds(1))
                    {
                        next = TimeProvider.time.AddSeconds(1);
                        break;
                    }
                }

                // Items not yet displayable contribute their displayedAt, and the earliest one
                // wins.
                if (item.displayable == false && next > item.displayedAt)
                {
                    next = item.displayedAt;
                }
            }

            if (next < m_next)
                m_next = next;

            return new Event(m_next, m_session.user);
        }

        private void Save()
        {
            PlayerPrefs.SetString(LAST_UPDATE_KEY, m_last.Ticks.ToString());
        }

        private void Load()
        {
            // A missing key yields "0", which parses to new DateTime(0), equal to
            // DateTime.MinValue, so any reserved building displayed later counts as new.
            string timeString = PlayerPrefs.GetString(LAST_UPDATE_KEY, "0");
            long time;
            if (long.TryParse(timeString, out time))
            {
                m_last = new DateTime(time);
            }
            else
            {
                m_last = DateTime.MinValue;
            }
            m_session.user.MoveAlreadyDisplayedReservedBuildings(m_last);
        }

        public static void Clear()
        {
            PlayerPrefs.DeleteKey(LAST_UPDATE_KEY);
        }
    }
}
