/*
 * Two parameterless requests, one typed to return a single MultiAreaModel and the other a
 * MultiAreaListModel.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis
{
	[EntryPoint("/multi-areas/show")]
	public class GetMultiArea : Api<MultiAreaModel>
	{
	}
	
	[EntryPoint("/multi-areas/index")]
	public class GetMultiAreaList : Api<MultiAreaListModel>
	{
	}
}
