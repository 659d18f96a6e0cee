using System;
using UnityEngine;
using President;

/// <summary>
/// BgmClip、SeClip両方で使用している設定の内容を管理するクラス
/// </summary>
[Serializable]
public class SoundSetting {
    /// <summary>サウンドデータそのもの</summary>
    public AudioClip Clip;
    /// <summary>AssetHolder（AssetBundleからロードしてきた時用）</summary>
    public AssetHolder Assetholder;	
    /// <summary>リロード判定時間</summary>
    public float RefTime;
    /// <summary>音量</summary>
    public float Volume = 1.0F;
    /// <summary>ユニークの番号</summary>
    public int UniqueNumber = -1;
}
