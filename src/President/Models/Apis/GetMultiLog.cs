/*
 * A parameterless request to the city-log endpoint, typed to return a CityLogModel.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis
{
	[EntryPoint("/multi-areas/city-log", "発生したことのログを取得する")]
	public class GetMultiLog : Api<CityLogModel>
	{

	}
}
