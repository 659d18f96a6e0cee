//-------------------------------------------------
// デバッグ時に時間の流れを変更する
//-------------------------------------------------
namespace President.Models.Apis
{
	/// <summary>
	/// Sends to a debug entry point at the rename path. The scale travels inside the name
	/// parameter, which is why the empty AssignName.Response is reused as the reply type.
	/// </summary>
	[Networking.DebugEntryPointAttribute( "/ajax/users/rename" )]
	/// <summary>
	/// 時間の流れを変更するデバッグapi
	/// </summary>
	public class ChangeTimeScale : Networking.Api<AssignName.Response>
	{
		#region member
		/// <summary>
		/// 名前
		/// </summary>
		[Networking.PostParam( "name" )]
		protected string m_name;
		#endregion	// member

		#region constructor
		/// <summary>
		/// 時間の倍率を指定する
		/// </summary>
		public ChangeTimeScale(float scale)
		{
			// For example, a scale of 2.5 posts the name "ts-2.5". float.ToString follows the
			// current culture, so the decimal separator can change from one device to another.
			m_name = "ts-" + scale.ToString();
		}
		#endregion	// constructor
	}
}
