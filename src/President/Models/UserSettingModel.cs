/*
 * UserSettingModel wraps the setting block of a response. SettingModel holds the invite code,
 * notification switches, stopper and security flags, report flag, language, account type and
 * email. Most flags have setters, so local state can be changed without reloading the block. Apply
 * passes the language to LanguageManager.
 */
using System;
using UnityEngine;

namespace President.Models
{
	public class UserSettingModel
	{
		[SerializableField("setting")]
		protected SettingModel m_setting;

		public SettingModel setting {
			get {
				return m_setting;
			}
		}
	}

    public class SettingModel {

		[SerializableField("inviteCode")]
		protected string m_inviteCode;
		
		[SerializableField("enablePush")]
		protected bool m_enablePush;

        [SerializableField("enablePushPvp")]
        protected bool m_enablePushPvp;
		
		[SerializableField("enableStopper")]
		protected bool m_enableStopper;
		
		[SerializableField("enableSecurity")]
		protected bool m_enableSecurity;

        [SerializableField("enableReport"), Optional]
        protected bool m_enableReport;

		[SerializableField("language", "iso言語コード")]
		protected Language m_language;

        [TemporaryOptional, SerializableField("isAdvancedUser"), System.Obsolete]
		protected bool m_isAdvancedUser;

		[TemporaryOptional, SerializableField("accountType")]
		protected int m_accountType;

		[SerializableField("email"), Optional]
		protected string m_email;

        /// <summary>
        /// Starts true, unlike the other flags, so in-app notifications read as on until data sets
        /// the field.
        /// </summary>
        [TemporaryOptional, SerializableField("enableInAppNotification")]
        protected bool m_enableInAppNotification = true;
        

		/// <summary>
		/// 継承コード
		/// </summary>
		/// <value>The inherit code.</value>
		public string inviteCode {
			get {
                // Splits the code into groups of 3, 3 and the rest, joined by hyphens: ABCDEFGHI
                // gives ABC-DEF-GHI. A six-character code gives a trailing hyphen. A shorter code
                // makes Substring throw, and so does a null code.
                return m_inviteCode.Substring(0, 3) + "-" + m_inviteCode.Substring(3, 3) + "-" + m_inviteCode.Substring(6);
			}
		}
		
		/// <summary>
		/// プッシュ通知
		/// </summary>
		/// <value><c>true</c> if enable push; otherwise, <c>false</c>.</value>
		public bool enablePush {
			get {
				return m_enablePush;
			}
			set {
				m_enablePush = value;
			}
		}

        /// <summary>
        /// PVPの対戦申し込みのPush通知を受けるか
        /// </summary>
        public bool enablePushPvp {
            get { return m_enablePushPvp; }
            set { m_enablePushPvp = value; }
        }

        /// <summary>
        /// アプリ内通知
        /// </summary>
        public bool enableInAppNotification {
            get { return m_enableInAppNotification; }
            set { m_enableInAppNotification = value; }
        }

		/// <summary>
		/// ストッパー
		/// </summary>
		/// <value><c>true</c> if enable stopper; otherwise, <c>false</c>.</value>
		public bool enableStopper {
			get {
				return m_enableStopper;
			}
			set {
				m_enableStopper = value;
			}
		}

		/// <summary>
		/// アタックランニング
		/// </summary>
		/// <value><c>true</c> if enable security; otherwise, <c>false</c>.</value>
		public bool enableSecurity {
			get {
				return m_enableSecurity;
			}
			set {
				m_enableSecurity = value;
			}
		}

        /// <summary>
		/// 未成年ユーザーのレポート受信の有無
		/// </summary>
		/// <value><c>true</c> if enable report; otherwise, <c>false</c>.</value>
        public bool enableReport {
            get {
                return m_enableReport;
            }
            set {
                m_enableReport = value;
            }
        }

		/// <summary>
		/// 言語
		/// </summary>
		public Language language {
			get {
				return m_language;
			}
		}

        /// <summary>
		/// 上級ユーザーかどうか
		/// </summary>
		/// <value><c>true</c> if is advanced user; otherwise, <c>false</c>.</value>
		public bool isAdvancedUser {
			get {
                return m_isAdvancedUser;
			}
            set { m_isAdvancedUser = value; }
		}

		public AccountType accountType {
			get {
				// The stored int is cast to AccountType and back with no range check, so an int
				// with no matching enum member still round-trips unchanged.
				return (AccountType)m_accountType;
			}
			set {
				m_accountType = (int)value;
			}
		}

		public string email {
			get {
				return m_email;
			}
			set {
				m_email = value;
			}
		}

		/// <summary>
		/// Applies only the language; no other setting is pushed anywhere by this method. Call it
		/// once the setting block is loaded.
		/// </summary>
		public void Apply()
		{
			LanguageManager.Instance.SetCurrentLanguage(language);
		}
    }
}
