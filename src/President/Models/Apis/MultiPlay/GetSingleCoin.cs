/*
 * Parameterless request typed to return a SingleCoinRequestModel.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.MultiPlay
{
	[EntryPoint("/user-multi-areas/get-single-coin")]
	public class GetSingleCoin:Api<SingleCoinRequestModel>
	{
	}
}
