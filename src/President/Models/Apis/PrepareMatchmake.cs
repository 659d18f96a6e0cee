/*
 * Request for tournament participation and WebSocket connection status, with no parameters.
 */
using President.Networking;

namespace President.Models.Apis
{
    [EntryPoint("/multi-plays/prepare", "トーナメントへの参加状況、WebSocketの接続状況を取得")]
    public class PrepareMatchmake : Api<MsgMultiSettingModel>
    {
    }
}
