/*
 * Request for the user's present count; the reply is read as a NoticeModel exposing a single
 * notice integer.
 */
using President.Networking;

namespace President.Models.Apis
{
    public class NoticeModel
    {
        [SerializableField("notice")]
        private int m_notice;
        public int notice { get { return m_notice; } }
    }
}
namespace President.Models.Apis
{
    using Models;

    [EntryPoint("/user-present/count")]
    public class PresentCount : Api<NoticeModel>
    {
    }
}
