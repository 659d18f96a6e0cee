/*
 * Exposes one visitor's profile to a thank-you panel: name, introduction, rank and follow flags.
 * Each value is read from the visitor's model on every access. UpdateModel lets the same panel be
 * reused for another visitor. The three events start as empty delegates, so raising them needs no
 * null check.
 */
using President;
using President.Grid;
using President.Models;

namespace President.ViewModels
{
    public class ThankYouViewModel : ViewModel
    {
        public event Command OnThankYou = delegate {};
        public event Command OnFollow = delegate {};
        public event Command OnUnFollow = delegate {};

        public bool sendThankYou;

        private VisitorModel m_touchedUser;
        private Visitor m_visitor;

        public ThankYouViewModel(Visitor touchedUser)
        {
            m_touchedUser = touchedUser.model;
            m_visitor = touchedUser;
            enableUI = true;
        }

        /// <summary>
        /// Swaps both the visitor and its model and re-enables the UI. It does not call SetDirty,
        /// so bound views refresh only on their next notification.
        /// </summary>
        public void UpdateModel(Visitor updateModel)
        {
            m_touchedUser = updateModel.model;
            m_visitor = updateModel;
            enableUI = true;
        }

        public string touchedUser { get { return m_touchedUser.name; } }
        public string selfIntroduction { get { return m_touchedUser.comment; } }
        /// <summary>
        /// Thanking is offered only in the player's own city and only if this user has not been
        /// thanked yet.
        /// </summary>
        public bool enableThankYou { get { return Session.current.isMyCity && !m_touchedUser.sendThankYou; } }
        public bool enableUI { get; set; }
        public SpriteRepresentation rankIcon { get { return SpriteRepresentation.Rate(m_touchedUser.rating.def.fileName); } }
        public string rankName { get { return m_touchedUser.rating.def.name; } }
        public int rank { get { return m_touchedUser.level.id; } }
        /// <summary>
        /// True only when passportId equals 1.
        /// </summary>
        public bool isMale { get { return m_touchedUser.passportId == 1; } }
        public bool isFollow { get { return m_touchedUser.isFollow; } }
        public bool isFollowExchange { get { return m_touchedUser.isFollowExchange; } }
        public Visitor visitor { get { return m_visitor; } }
        public bool isFollowCheck { get { return m_touchedUser.isFollowCheck; } }
    }
}
