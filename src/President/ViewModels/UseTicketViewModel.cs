/*
 * Lists every ticket item with the user's owned count, tracks which one is selected and computes
 * how long the targeted wait has left. One constructor targets a building and the other a fixed
 * finish time; both run GetTickets. Each ticket row has this model as its parent, so selecting a
 * ticket marks the panel dirty and the description switches to that ticket.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Message;
using President.Models;
using President.Grid;
using President.Models.Defs;
using UnityEngine;

namespace President.ViewModels
{
    public class UseTicketViewModel : BasicViewModel
    {
        public Command OnOk;
        public Command OnSelect;
        public Command OnCancel;

        private UserModel m_user;
        private Building m_targetBuilding;
        private UseTicketViewModel m_parent;
        public bool isSkillBoost;
        [SerializeField] protected TextMeshHelper m_remainingTime = null;
        private TimeSpan m_remain;
        private DateTime? m_finishedAt;

        /// <summary>
        /// Leaves m_finishedAt null, so the remaining time comes from the building's state.
        /// </summary>
        public UseTicketViewModel(UserModel user, Building building)
        {
            m_user = user;
            m_targetBuilding = building;

            GetTickets();
        }

        /// <summary>
        /// Leaves the building null, so the remaining time is measured against the given finish
        /// time.
        /// </summary>
        public UseTicketViewModel(UserModel user, DateTime shipping)
        {
            m_user = user;
            m_finishedAt = shipping;

            GetTickets();
        }

        /// <summary>
        /// Checks the cases in order and the first match wins: fixed finish time, skill boost,
        /// unfinished construction, pending promotion or removal, product item, generated item,
        /// coin production. Anything else gives zero. A result can be negative once the time has
        /// passed.
        /// </summary>
        private TimeSpan SetRemainingTime()
        {
            if (m_finishedAt != null)
            {
                return m_finishedAt.Value - TimeProvider.time;
            }

            if (m_targetBuilding != null)
            {
                var model = m_targetBuilding.buildingModel;
                // isSkillBoost is a public field read when this runs, so set it before reading
                // remainingTime.
                if (isSkillBoost)
                {
                    return model.activeSkillRemainings;
                }

                if (!model.completed)
                {
                    return model.buildingTimeRemainings;
                }

                if (model.toBePromotedOrRemoved)
                {
                    return model.promotion.GetRemainingTime(model);
                }

                if (model.HasProductItem())
                {
                    var productItem = model.productItem;
                    var startedAt = productItem.GetStartedAt(model);

                    // The cast to int drops fractional seconds, so 99.7 seconds of progress counts
                    // as 99.
                    var progressSeconds = (int)((TimeProvider.time - startedAt).Mul(model.speedForProduce).TotalSeconds);
                    var timeSeconds = productItem.GetItem(0).time.TotalSeconds;

                    return TimeSpan.FromSeconds(timeSeconds - progressSeconds);
                }

                if (model.HasGenerateItem())
                {
                    var elapsed = model.timeElapsedForProduce;
                    return (TimeSpan)model.GetGenerateItem().time - elapsed;
                }

                if (model.CanProduceCoin())
                {
                    // Example: a 10-minute increaseTime collected 4 minutes ago leaves 6 minutes.
                    var time = TimeProvider.time - model.collectedAt;
                    return model.increaseTime - time;
                }
            }

            return TimeSpan.Zero;
        }

        public TimeSpan remainingTime
        {
            get
            {
                // Recomputed on every read; nothing is cached.
                return SetRemainingTime();
            }
        }

        public class TicketViewModel : ViewModel
        {
            private UseTicketViewModel m_parent;
            private ItemModel m_ticket;

            /// <summary>
            /// Passing the parent to the base makes this row's SetDirty also mark the list dirty.
            /// </summary>
            public TicketViewModel(UseTicketViewModel parent, ItemModel view) : base(parent)
            {
                m_ticket = view;
                m_parent = parent;
            }

            public ItemModel ticket { get { return m_ticket; } }

            protected void OnSelect()
            {
                // A ticket the user has none of cannot be selected.
                if (m_ticket.Count <= 0)
                {
                    return;
                }

                m_parent.selectedItem = this;
            }

            /// <summary>
            /// Compares by reference with the parent's selection, so at most one row reports
            /// selected.
            /// </summary>
            public bool isSelect     { get { return m_parent.selectedItem == this; } }
            public bool isNotExist   { get { return m_ticket.count <= 0; } }
            public string name       { get { return m_ticket.item.name; } }
            public SpriteRepresentation image { get { return m_ticket.item.icon; } }
            public int num           { get { return m_ticket.count; } }
        }

        public List<TicketViewModel> tickets { get { return m_tickets; } }

        public void GetTickets()
        {
            var list = ItemDef.getFromType(ItemDef.TYPE.TICKET);
            // Every ticket definition gets a row, including ones with an owned count of zero.
            // Calling this again replaces the list with new row objects.
            m_tickets = list
                .Select(x => new ItemModel(x, m_user.items.GetCount(x)))
                .Select(x => new TicketViewModel(this, x)).ToList();
        }

        public TicketViewModel selectedItem
        {
            get { return m_selectedTicket; }
            set
            {
                m_selectedTicket = value;
                // Notifies views so isSelect and the description refresh.
                SetDirty();
            }
        }

        public string description { get { return GetItemDescription(); } }

        public void ClosePanel()
        {
            OnRequestClose();
        }

        private string GetItemDescription()
        {
            if (selectedItem != null)
            {
                return selectedItem.ticket.Item.description;
            }

            // With nothing selected, the SELECT_TICKET message is shown.
            return GameString.GetString(Common_msg.SELECT_TICKET);
        }

        private List<TicketViewModel> m_tickets;
        private TicketViewModel m_selectedTicket;
    }
}
