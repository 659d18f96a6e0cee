/*
 * Wraps a present model for display, exposing its item's name, value, icon, description and
 * creation time as read-only properties; the second constructor also attaches the command that
 * accepts the present.
 */
using System;
using President.Models;

namespace President.ViewModels
{
    /// <summary>
    /// プレゼントViewModel
    /// </summary>
    public class PresentViewModel : ViewModel
    {
        private readonly PresentModel     m_present;

        public PresentViewModel(PresentModel present, ViewModel parent = null)
            : base(parent)
        {
            m_present = present;
        }

        /// <summary>
        /// A row of the present list: OnAccept accepts this present.
        /// </summary>
        public PresentViewModel(PresentModel present, Command onAccept)
            : this(present)
        {
            OnAccept = onAccept;
        }

        public Command OnAccept;

        public PresentModel   present      { get { return m_present; } }         // プレゼントモデル
        public string         name         { get { return m_present.item.name; } }
        public int            num          { get { return m_present.item.value; } }
        public SpriteRepresentation icon   { get { return m_present.item.icon; } }
        public string         description  { get { return m_present.description; } } // 説明文
        public DateTime       createdAt    { get { return m_present.createdAt; } }   // プレゼント生成日時

        /// <summary>
        /// True unless the item's runtime class carries a SubClassAttribute labelled LARGE, so the
        /// size is decided by the concrete item type rather than by the item's values.
        /// </summary>
        public bool useSmallImage          { get { return m_present.item.GetType().GetAttribute<SubClassAttribute>().label != SubClassAttribute.Label.LARGE ;} }
    }
}
