/*
 * Polling request used to notice friend visits, returning a FriendSocialModel.
 */
using President.Networking;
using UnityEngine;

namespace President.Models.Apis
{
    [EntryPoint("/user-friends/polling", "フレンドの訪問を認識するためのポーリング通信")]
    public class PollingFriendStatus : Api<FriendSocialModel>
    {
    }
}
