/*
 * Request for the user's current gold, returned as an XorInt.
 */
using President.Networking;

namespace President.Models.Apis
{
    [EntryPoint("/users/gold-num", "現在の所持goldを取得")]
    public class CurrentGold : Api<XorInt> { }
}
