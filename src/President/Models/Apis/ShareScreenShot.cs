/*
 * Posts a lastSwitchDate string to the default share path. It reads back the shareReward entry as
 * a ShareScreenShotModel wrapped in ShareRewardResponse.
 */
using System;
using President.Networking;
using UnityEngine;

namespace President.Models.Apis
{
	[EntryPoint("/user-share/default")]
	public class ShareScreenShot : Api<ShareRewardResponse>
	{
		[PostParam("lastSwitchDate")]
		protected string lastSwitchDate;
		
		public ShareScreenShot(String date)
		{
			this.lastSwitchDate = date;
		}
	}

	public class ShareRewardResponse
	{
		[SerializableField("shareReward")]
		public ShareScreenShotModel model;
	}
}
