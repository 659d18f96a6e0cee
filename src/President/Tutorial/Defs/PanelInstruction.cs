/*
 * Abstract base for tutorial steps that refer to a panel through a serialized target string. The
 * target can be filled in by the serializer or by the one-argument constructor, and Execute does
 * nothing at this level.
 */
using UnityEngine;
using System.Security.Cryptography;
using President.Models.Defs;
using Grd = President.Grid;

namespace President.Tutorial.Defs
{
    public abstract class PanelInstruction : TutorialInstruction
    {
        [SerializableField("target")]
        protected string m_target;

        public PanelInstruction() {
        }

        public PanelInstruction(string target) {
            m_target = target;
        }

        public override void Execute(TutorialController controller)
        {
        }
    }
}
