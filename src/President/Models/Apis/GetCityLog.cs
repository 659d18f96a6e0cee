namespace President.Models.Apis
{
	/// <summary>
	/// ログをとる
	/// </summary>
	[Networking.EntryPoint( "/user-logs/city-log", "発生したことのログを取得する" )]
	public class GetCityLog : Networking.Api<CityLogModel>
	{
		#region constructor
		/// <summary>
		/// ログを取得します
		/// </summary>
		public GetCityLog()
		{
		}
		#endregion	// constructor
	}
}
