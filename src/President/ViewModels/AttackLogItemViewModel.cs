/*
 * Presents one attack log entry for display: the attacker's level, name and rate icon, the time
 * since the attack, the coin and development points involved, and the rewards shown eight at a
 * time. The constructor wires the replay and revenge commands given by the caller and hooks
 * GoNextPage to the private pager. Invoking GoNextPage moves currentPage and marks the view model
 * dirty, so the paged items are read again.
 */
namespace President.ViewModels
{
    using UnityEngine;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using President.Models;
    using President.Models.Apis.Attack;
    using TimeProvider = President.TimeProvider;

    public class AttackLogItemViewModel : ViewModel
    {
        AttackLogModel m_model;
        private const int ITEM_COUNT_PER_PAGE = 8;
        private int currentPage = 0;
        public event Command OnReplay;
        public event Command OnRevenge;
        public event Command GoNextPage;

        public AttackLogItemViewModel(AttackLogModel model, Command replay, Command revenge)
        {
            m_model = model;
            OnReplay += replay;
            OnRevenge += revenge;
            GoNextPage += onNextPage;
        }

        public int userAttackId { get { return m_model.userAttackId; } }
        public int rank { get { return m_model.user.level; } }
        public string name { get { return m_model.user.name; } }
        public SpriteRepresentation rateIcon { get { return m_model.user.rateImage; } }
        public string elapsedTime
        {
            get
            {
                // The elapsed time is the current TimeProvider time minus the attack time, and
                // FormatTimeSpan shows only its largest nonzero unit.
                var ts = TimeProvider.time - m_model.attackTime;
                return FormatTimeSpan(ts);
            }
        }
        public int dp { get { return m_model.developPoint; } }
        public int coin { get { return m_model.coin; } }


        private void onNextPage()
        {
            // This is the index of the last page. For example, 17 items give (17-1)/8 = 2, so the
            // pages are 0, 1 and 2. With no items this is -1/8, which integer division truncates
            // to 0, so paging stays on page 0.
            int lastPageIndex = (m_model.items.Count - 1) / ITEM_COUNT_PER_PAGE;

            // Paging wraps from the last page back to the first instead of stopping there.
            if (currentPage >= lastPageIndex)
            {
                currentPage = 0;
            }
            else
            {
                currentPage += 1;
            }

            SetDirty();
        }
        public IEnumerable<BattleRewardViewModel> items
        {
            // Each read builds new BattleRewardViewModel objects for the current page only. For
            // example, page 1 skips 8 items and takes up to 8.
            get { return m_model.items.Skip(currentPage * ITEM_COUNT_PER_PAGE).Take(ITEM_COUNT_PER_PAGE).Select(x => new BattleRewardViewModel(x, Session.current.user)); }
        }
        public bool hasMultiplePages
        {
            get { return m_model.items.Count > ITEM_COUNT_PER_PAGE; }
        }

        public static string FormatTimeSpan(TimeSpan ts)
        {
            string daySt;
            // Units are checked from largest to smallest and only one is shown. For example, 1 day
            // and 5 hours formats the day string with 1. Anything under a minute falls through to
            // seconds, including zero.
            if (ts.Days > 0)
            {
                daySt = GameString.GetString(Message.Common_msg.TIMESPAN_FORMAT_DAY);
                return string.Format(daySt, ts.Days);
            }
            string hourSt;
            if (ts.Hours > 0)
            {
                hourSt = GameString.GetString(Message.Common_msg.TIMESPAN_FORMAT_HOUR);
                return string.Format(hourSt, ts.Hours);
            }
            string minSt;
            if (ts.Minutes > 0)
            {
                minSt = GameString.GetString(Message.Common_msg.TIMESPAN_FORMAT_MIN);
                return string.Format(minSt, ts.Minutes);
            }
            string secSt = GameString.GetString(Message.Common_msg.TIMESPAN_FORMAT_SEC);
            return string.Format(secSt, ts.Seconds);
        }
    }
}
