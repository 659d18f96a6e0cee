/*
 * Extends the messaging settings with a list of visitor models. That list is temporarily optional,
 * so it may be absent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace President.Models {
    public class MsgSocialSettingModel : MsgSettingModel {

        [SerializableField("visitors")][TemporaryOptional]
        List<VisitorModel> m_visitors;

        public MsgSocialSettingModel() {
            // nop
        }

        public List<VisitorModel> visitors {
            get {
                return m_visitors;
            }
        }
    }
}
