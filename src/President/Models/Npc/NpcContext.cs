/*
 * Binds an NPC user and a logger named "npc." plus the user id. Begin makes the context the static
 * current one until the returned operation is disposed. Dispose always sets current to null rather
 * than restoring the previous context, so after nested scopes current is null.
 */
using UnityEngine;
using System;
using President.Models.Defs;

namespace President.Models.Npc {
    public class NpcContext {

        static public NpcContext current {
            get;
            private set;
        }
        public UserModel user {
            get;
            private set;
        }
        public Logger logger {
            get;
            private set;
        }

        public NpcContext(UserModel user) {
            this.user = user;
            logger = new Logger(string.Format("npc.{0}", user.id));
        }

        public NpcContextOperation Begin() {
            return new NpcContextOperation(this);
        }
        public class NpcContextOperation : System.IDisposable {
            public NpcContextOperation(NpcContext context) {
                // Setting current here means it changes as soon as Begin is called, which is meant
                // for a using block.
                current = context;
            }
            public void Dispose() {
                NpcContext.current = null;
            }
        }
    }
}
