/*
 * Describes a secretary character for one company: its model name, motion, scale and on-screen
 * position.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
    public class SecretaryViewModel : ViewModel
    {
        private readonly bool m_isRight;
        private readonly CompanyDef m_company;
        private readonly string m_motionName;

        public SecretaryViewModel( bool isRight, CompanyDef company, string motionName )
        {
            m_isRight = isRight;
            m_company = company;
            m_motionName = motionName;
        }

        /// <summary>
        /// The model name comes from the company definition, not from the constructor's own
        /// arguments.
        /// </summary>
        public string character
        {
            get { return m_company.secretaryModelName; }
        }

        public Vector2 characterPosition
        {
            // The side only changes x: 0.15 when on the right and -1.25 when on the left, with y
            // fixed at -1.
            get { return new Vector2( isRight ? 0.15f : -1.25f, -1f ); }
        }

        public float characterScale
        {
            get { return 1f; }
        }

        public string characterMotion
        {
            get { return m_motionName; }
        }

        public bool hasMsg
        {
            // Constant false, so the view never shows a message for this secretary.
            get { return false; }
        }

        public bool isRight
        {
            get { return m_isRight; }
        }
    }
}
