/*
 * Request that binds the connection for a multiplayer area, identified by the multiAreaId post
 * parameter given at construction.
 */
using President.Networking;

namespace President.Models.Apis
{
    [EntryPoint("/multi-plays/bind", "実際にマルチにする為のコネクションを張る")]
    public class PrepareMulti : Api<MsgMultiSettingModel>
    {
        [PostParam("multiAreaId")]
        protected int m_multiAreaId;

        public PrepareMulti(int multiAreaId) { m_multiAreaId = multiAreaId; }
    }
}
