using UnityEngine;

/// <summary>
/// 効果音を飛ばすとき用
/// </summary>
#region SEPlayer Class
public class SEPlayer : AudioPlayer {
    #region Constructor
    /// <summary>基本となるトランスフォームを指定</summary>
    /// <param name="t">Transform information</param>
    public SEPlayer(Transform t, AudioSource source) : base(t, source){}
    #endregion
}
#endregion
