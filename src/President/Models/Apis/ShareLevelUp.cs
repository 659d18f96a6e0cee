/*
 * Reports a level-up share by posting the level ID, held as an XorInt built from the given int.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis
{
    [EntryPoint("/user-share/level-up")]
    public class ShareLevelUp : Api<None>
    {
        [PostParam("levelId")]
        protected XorInt m_level;

        public ShareLevelUp(int level)
        {
            this.m_level = new XorInt(level);
        }
    }
}
