/*
 * Adapts a MissionModel into the mob-message shape. The id is fixed at 0 and the type at MISSION.
 * It has no conditions or rewards, so IsValid always passes. The text and sound come from the
 * mission's definition and depend on the mission's state.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President.Models {
    /// <summary>
    /// ミッション用のメッセージ元
    /// </summary>
    public class MobMissionMessageModel : MobMessageModel {
        /// <summary>
        /// Must be set, through the setter or by deserialization, before message or soundName is
        /// read, because both dereference it without a null check.
        /// </summary>
        [SerializableField("mission")]
        MissionModel m_mission;

        public MobMissionMessageModel() {
            // nop
        }

        public MissionModel mission {
            get {
                return m_mission;
            }
            set {
                this.m_mission = value;
            }
        }

        /// <summary>
        /// Every mission message reports the same id, so id cannot tell two mission messages apart.
        /// </summary>
        public override int id {
            get {
                return 0;
            }
        }

        public override Defs.FeelingType type {
            get {
                return Defs.FeelingType.MISSION;
            }
        }

        /// <summary>
        /// ミッションが開始してあるかどうかで
        /// 開始前の文言ないし、ミッション達成文言を返す
        /// </summary>
        public override string message {
            get {
                string ret = string.Empty;

                // A mission that is ready to finish shows its completion comment. If that comment
                // is null or empty, it falls back to the shared thank-you string. Otherwise the
                // mission shows its pre-start comment.
                if (m_mission.isReadyForFinish) {
                    ret = m_mission.def.completeMobComment;
                    if (string.IsNullOrEmpty(ret)) {
                        ret = GameString.GetString(global::Message.Common_msg.THANK_YOU);
                    }
                } else {
                    ret = m_mission.def.mobComment;
                }
                return ret;
            }
        }

        public override List<TargetUserCondtion> conditions {
            get {
                // Returns a new empty list on each call, so MobMessageModelExtensions.IsValid
                // always returns true for a mission message.
                return new List<TargetUserCondtion>();
            }
        }

        public override List<Reward> rewards {
            get {
                return new List<Reward>();
            }
        }

        public override string soundName {
            get {
                // Chooses by started, whereas message chooses by isReadyForFinish. A mission that
                // has started but is not ready to finish therefore shows mobComment while playing
                // completeSoundName.
                if (m_mission.started) {
                    return mission.def.completeSoundName;
                } else {
                    return mission.def.soundName;
                }
            }
        }
    }
}
