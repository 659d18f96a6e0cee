/*
 * Holds one multi-play room: its integer id, read from an XorInt, and the list of users in the
 * room, both filled by deserialization.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President.Models {
    public class MultiAreaModel {

        [SerializableField("id")]
        XorInt m_id;

        [SerializableField("users", "ルームのユーザー一覧")]
        List<UserModel> m_users;

        public MultiAreaModel() {
            // nop
        }

        public int multiAreaId {
            get {
                return m_id;
            }
        }

        public List<UserModel> users {
            get {
                return m_users;
            }
        }
    }
}
