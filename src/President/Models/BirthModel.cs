/*
 * Holds a user's birthday state: whether a birthday and a confirmation message are set, read-only
 * flags for purchase, messaging and still-image-only mode, and the date itself, which starts at
 * defaultBirthday.
 */
using System;

namespace President.Models
{
	/// <summary>
	/// 誕生日を表すモデルです。
	/// </summary>
	public class BirthModel : ModelBase
	{
		/// <summary>
		/// 誕生日がセットされている状態かを取得または設定します。
		/// </summary>
		[SerializableField("isSetBirthday")]
		protected bool m_isSetBirthday;

		/// <summary>
		/// 誕生日がセットされている状態かを取得または設定します。
		/// </summary>
		public bool isSetBirthday {
			get {
				return m_isSetBirthday;
			}
			set {
				m_isSetBirthday = value;
			}
		}

		/// <summary>
		/// 誕生月確認メッセージがセットされている状態かを取得または設定します。
		/// </summary>
		[SerializableField("isSetConfirmMessage")]
		protected bool m_isSetConfirmMessage;

		/// <summary>
		/// 誕生月確認メッセージがセットされている状態かを取得または設定します。
		/// </summary>
		public bool isSetConfirmMessage {
			get {
				return m_isSetConfirmMessage;
			}
			set {
				m_isSetConfirmMessage = value;
			}
		}

		/// <summary>
		/// 誕生日祝いセット購入可能かを取得します。
		/// </summary>
		[SerializableField("canPurchase")]
		protected bool m_canPurchase;
		/// <summary>
		/// canPurchase, canMessage and isOnlyTemplate have getters only, so they change only
		/// through their serialized fields.
		/// </summary>
		public bool canPurchase {
			get {
				return m_canPurchase;
			}
		}

		/// <summary>
		/// メッセージ送信可能かを取得します。
		/// </summary>
		[SerializableField("canMessage")]
		protected bool m_canMessage;
		public bool canMessage {
			get {
				return m_canMessage;
			}
		}

		/// <summary>
		/// ムービー無し（静止画のみ）かどうかを取得します。
		/// </summary>
		[SerializableField("isOnlyTemplate")]
		protected bool m_isOnlyTemplate;
		public bool isOnlyTemplate {
			get {
				return m_isOnlyTemplate;
			}
		}

		/// <summary>
		/// 誕生日を表す生年月日を取得または設定します。
		/// </summary>
		protected DateTime m_birthday = defaultBirthday;
		/// <summary>
		/// Unlike the flags, the date field has no SerializableField attribute. It reads
		/// defaultBirthday although that field is declared later, which works because static fields
		/// are initialized before any instance, so every new model starts on that date.
		/// </summary>
		public DateTime birthday {
			get {
				return m_birthday;
			}
			set {
				m_birthday = value;
			}
		}

		/// <summary>
		/// デフォルトの誕生日を取得します。
		/// </summary>
		public static readonly DateTime defaultBirthday = new DateTime(1990, 1, 1);
	}
}
