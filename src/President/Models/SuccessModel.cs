/*
 * Reads a success flag and a failure reason from a response.
 */
using UnityEngine;

namespace President.Models
{
    public class SuccessModel {
        [SerializableField("success")] private XorInt m_success;

        [SerializableField("reason", "失敗理由")] protected string m_reason;

        /// <summary>
        /// True only when the stored value equals 1; 0, 2 or any other value reads as false.
        /// </summary>
        public bool success {
            get {
                return m_success == 1;
            }
        }
        public string reason {
            get {
                return m_reason;
            }
        }
    }
}
