/*
 * Posts the per-user results as a list of AreaModel and expects a FinishModel; the parameterless
 * constructor leaves that list null.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Networking;

namespace President.Models.Apis.MultiPlay
{
	[EntryPoint("/user-multi-areas/reward")]
	public class Finish : Api<FinishModel>
	{
		public Finish()
		{
		}
		
		public Finish(List<AreaModel> result)
		{
			m_result = result;
		}
		
		[PostParam("result", "ユーザの人口一覧")]
		protected List<AreaModel> m_result;
	}
}
