/*
 * Loads a sound-effect clip from its asset bundle and registers it under its key, together with
 * its volume and the holder that keeps it loaded.
 */
using UnityEngine;
using President;
using System;

	/// <summary>
	/// サウンド管理
	/// </summary>
public partial class SoundManager : Singleton<SoundManager> {
		/// <summary>
		/// SE追加
		/// </summary>
		/// <param name="key">アセット名</param>
		/// <param name="volume">音量</param>
		public void Add(string key , float volume = -1, Action<SoundSetting> onComplete = null)
		{
		AssetManager.Instance.LoadAssetBundle(Def.SOUND_FILE_PATH,key, null, (holder) =>
		{
				// On a missing asset or a non-clip asset, the holder is released and onComplete is
				// not called.
				if(holder.asset == null)
				{
			logger.Error("Assetbundle is not found : " + key);
			holder.Release();
					return;
				}
				
				AudioClip clip = null;
				clip = holder.asset as AudioClip;

				if(clip == null)
				{
			SoundManager.logger.Error("This assetbundle is not AudioClip : " + key);
					holder.Release();
					return;
				}
				
				// 1回しか呼ばれない想像・・・
				if (m_SEs.ContainsKey(key))
				{
					holder.Release();
					return;
				}
				SoundSetting setting;
		SoundSetting newSetting = new SoundSetting();
		newSetting.Clip = clip;
		newSetting.Volume = volume;
		// UniqueNumber comes from the key's string hash, so equal keys give equal numbers.
		newSetting.UniqueNumber = key.GetHashCode();
		// The setting keeps the holder, so the bundle stays loaded while the entry exists.
		newSetting.Assetholder = holder;
		setting=newSetting;

				// SEディクショナリに追加
				m_SEs.Add(key, setting);
				
				if (onComplete != null) onComplete(setting);
		});

	}
}
