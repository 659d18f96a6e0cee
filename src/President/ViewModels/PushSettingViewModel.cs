/*
 * Mirrors the push notification settings for the settings screen: the three toggle states come
 * from the setting model and the PvP row's visibility from a global constants definition, while
 * the commands let the view request each change.
 */
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
    public class PushSettingViewModel : BasicViewModel
    {
        private readonly SettingModel m_setting;

        public Command OnSingle;
        public Command OnPvP;
        public Command OnInAppNotification;

        public PushSettingViewModel(SettingModel setting)
        {
            m_setting = setting;
        }

		/// <summary> シングル用のプッシュ通知を受け付けるか。 </summary>
        public bool isSinglePushEnabled { get { return m_setting.enablePush; } }

		/// <summary> マルチ用のプッシュ通知を受け付けるか。 </summary>
        public bool isPvPPushEnabled { get { return m_setting.enablePushPvp; } }

		/// <summary> マルチ用の通知設定項目が表示されるべきか。 </summary>
        public bool isPvPPushSupported { get { return ConstantsDef.Instance.enablePvPNotificationSetting; } }

		/// <summary> アプリ起動中の通知を受け付けるか。 </summary>
        public bool isInAppNotificationEnabled { get { return m_setting.enableInAppNotification; } }
    }
}
