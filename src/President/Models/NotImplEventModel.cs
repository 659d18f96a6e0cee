using President.Networking;
using President.Models;

namespace President.Models
{
    /// <summary>
    /// 未実装の種類のイベント
    /// </summary>
    [SubClass(EventType.NOTIMPL)]
    public class NotImplEventModel : EventModel
    {
    }
}
