/*
 * Registers a new player. The request posts the device ID, the company IDs, the agreement flag and
 * the referral fields, uses the default key, and reads the reply as UserCreateResponse. The
 * fromCode, fromParam and fromAffiliate fields start as empty strings and are overwritten only
 * when referral data is supplied. agreement is always posted as "1", since no code here changes
 * it.
 */
namespace President.Models.Apis
{
	/// <summary>
	/// ゲーム開始時のプレイヤー作成api
	/// </summary>
	[Networking.EntryPoint( "/users/create" )]
	[Networking.UseDefaultKey]
	public class CreateUser : Networking.Api<UserCreateResponse>
	{
		#region definitions
		#endregion	// definitions

		#region constant
		#endregion	// constant

		#region static member
		#endregion	// static member

		#region member

		/// <summary>
		/// デバイスID
		/// </summary>
		[Networking.PostParam("d")]
		protected string m_deviceId;

		/// <summary>
		/// 認証会社のID IOSがappleのidでほか是他。
		/// </summary>
		[Networking.PostParam("companyId")]
		protected int m_companyId;
		/// <summary>
		/// 自動招待経由で入っている場合、招待してきた会社のIDが入ってくる
		/// </summary>
		[Networking.PostParam("recommendationCompanyId")]
		protected int m_recommendationCompanyId;
		/// <summary>
		/// 利用規約
		/// </summary>
		[Networking.PostParam("agreement")]
		protected string m_agreement = "1";
		/// <summary>
		/// 遷移元アプリケーションがたいせつ
		/// </summary>
		[Networking.PostParam("fromCode")]
		protected string m_fromCode = string.Empty;
		/// <summary>
		/// 遷移元のパラメータが入ってくるはず
		/// </summary>
		[Networking.PostParam("fromParam")]
		protected string m_fromParam = string.Empty;
		/// <summary>
		/// こっちは自動招待みたいなのを本社のサーバーでやったらここに何かいれてくれる
		/// </summary>
		[Networking.PostParam("fromAffiliate")]
		protected string m_fromAffiliate = string.Empty;
		#endregion	// member

		#region constructor
		
		/// <summary>
		/// This constructor leaves the device ID null and both company IDs at 0, while the string
		/// fields keep their initializers.
		/// </summary>
		public CreateUser()
		{}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="deviceId">デバイスID</param>
		public CreateUser(string deviceId, UserFromAttributeData ufa, int companyId, int recommendationId)
		{
			// The device ID is posted under the short parameter name d.
			this.m_deviceId = deviceId;

			// ufaがnullじゃない時だけ遷移の情報を入れる
			if (ufa != null)
			{
				// When ufa is null, the three referral fields keep their empty-string defaults
				// rather than becoming null.
				m_fromCode = ufa.fromCode;
				m_fromParam = ufa.fromParam;
				m_fromAffiliate = ufa.fromAffiliate;
			}

			this.m_companyId = companyId;
			// recommendationId is posted as recommendationCompanyId.
			this.m_recommendationCompanyId = recommendationId;
		}
		#endregion	// constructor
	}
}
