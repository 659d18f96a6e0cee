/*
 * Shows a visitor's name, whether it is the current user, and the icon of the capsule it carries.
 */
using UnityEngine;

using Message;

using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
    public class VisitorViewModel : BasicViewModel
    {
        private VisitorModel m_model;

        public VisitorViewModel(VisitorModel model)
        {
            m_model = model;
        }

        public string name      { get { return m_model.name; } }
        public bool self      { get { return m_model.id == Session.current.user.id; } }
        public bool hasCapsule  { get { return m_model.hasCapsule; } }
        public SpriteRepresentation icon   
        {
            get
            {
                try
                {
                    // Any exception from the lookup is reported and the icon falls back to null,
                    // so a bad capsule id blanks the icon instead of failing the view.
                    var capsule = ItemDef.Get(m_model.capsuleId);
                    return capsule.icon;
                }
                catch (System.Exception e)
                {
                    ExceptionDebugger.DetectUnsupportedException(e);
                }
                return null;
            }
        }
    }
}
