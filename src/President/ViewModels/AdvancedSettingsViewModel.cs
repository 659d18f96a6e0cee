/*
 * Turns advanced settings input into events and reads the current values back from the player
 * prefs held by SetUpViewModel. The slider handlers clamp a rate and forward it. The toggle
 * handlers only raise their event and mark the model dirty, so listeners change the prefs and the
 * view then rereads them through the getters below.
 */
using System;
using UnityEngine;
using Core;
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	public class AdvancedSettingsViewModel : SetUpViewModel
	{
		public event Action<float> OnChangeSavePower;
		public event Action<float> OnChangeSaveMemory;
		public event Action OnChangeHideAreaEffect;
		public event Action OnChangeHideShareCamera;
		public event Action OnChangeVisualControl;
		public event Action OnChangeShowLevelUpBalloon;

		public AdvancedSettingsViewModel(PlayerPrefsModel prefs) : base(prefs, null, true)
		{
		}

		protected void OnSavePowerRate(object value)
		{
			// The value must be a boxed float. It is clamped to 0..1, so 1.3 is sent as 1 and -0.2
			// as 0. No SetDirty call follows.
			float v = (float)value;
			v = Mathf.Clamp01(v);
			OnChangeSavePower.SafeInvoke(v);
		}

		protected void OnSaveMemory(object value)
		{
			float v = (float)value;
			v = Mathf.Clamp01(v);
			OnChangeSaveMemory.SafeInvoke(v);
		}

		protected void OnHideAreaEffect(object value)
		{
			// The argument is ignored; whoever handles the event sets the new state.
			OnChangeHideAreaEffect.SafeInvoke();
			SetDirty();
		}

		protected void OnHideShareCamera(object value)
		{
			OnChangeHideShareCamera.SafeInvoke();
			SetDirty ();
		}

		protected void OnVisualControl(object value)
		{
			OnChangeVisualControl.SafeInvoke();
			SetDirty ();
		}

		protected void OnShowLevelUpBalloon(object value)
		{
			OnChangeShowLevelUpBalloon.SafeInvoke();
			SetDirty ();
		}


		public float savePowerRate
		{
			get{
				return m_playerPrefs.SavePowerRate;
			}
		}

		public float saveMemoryRate
		{
			get{
				return m_playerPrefs.SaveMemoryRate;
			}
		}

		public bool isHideAreaEffect
		{
			// Returns true when HideAreaEffect is false. isHideShareCamera inverts its own pref in
			// the same way.
			get{ return !m_playerPrefs.HideAreaEffect; }
		}

		public bool isHideShareCamera
		{
			get { return !m_playerPrefs.hideShareCamera; }
		}

		public bool isHighVisual
		{
			get { return m_playerPrefs.isHighVisual; }
		}

		public bool isShowLevelUpBalloon
		{
			get { return m_playerPrefs.viewLevelUpBalloon; }
		}


		public bool enableHighVisualSetting
		{
			// Returns true only when the low-quality asset constant is on and LODManager does not
			// flag the device as lower.
			get { return ConstantsDef.Instance.enableLowQualityAsset && !Singleton<LODManager>.Instance.isLowerDevice; }
		}
	}
}
