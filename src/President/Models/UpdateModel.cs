/*
 * Response holding only a server time, exposed read-only. SendCrashReport reads its reply as this
 * type.
 */
using System;
using UnityEngine;

namespace President.Models
{
    public class UpdateModel {
        [SerializableField("time")] protected DateTime m_time;

        public DateTime time {
            get {
                return m_time;
            }
        }
    }
}
