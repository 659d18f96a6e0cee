/*
 * Holds the list of server URLs and an access token for a messaging connection, and picks a host
 * for a given retry attempt.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

namespace President.Models {
    public class MsgSettingModel : IHasMultiPlaySetting {
        [SerializableField("urls", "接続するNodeServerのurllist")]
        protected List<string> m_hosts;

        [SerializableField("token", "token")]
        protected string m_token;

        public MsgSettingModel() {
            // nop
        }

        public List<string> hosts {
            get {
                return m_hosts;
            }
        }

        public string host {
            get {
                // Always the first entry. First throws on an empty list.
                return m_hosts.First();
            }
        }

        public string GetHost(int retryCount) {
            // Cycles through the hosts by retry count. With 3 hosts, retries 0, 1, 2, 3 and 4 pick
            // indexes 0, 1, 2, 0 and 1. Needs a non-empty list and a non-negative count.
            return m_hosts[retryCount % m_hosts.Count];
        }

        public string token {
            get {
                return m_token;
            }
        }
    }
}
