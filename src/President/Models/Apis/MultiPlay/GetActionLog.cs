/*
 * Fetches a range of PresidentAction entries. It posts a database name, start and end bounds and
 * an isAll flag exactly as the caller passes them, without reordering or checking the bounds.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Networking;

namespace President.Models.Apis.MultiPlay
{
	[EntryPoint("/user-multi-areas/action-log")]
	public class GetActionLog : Api<List<PresidentAction>>
	{
		public GetActionLog(int start, int end, string dbName, bool isAll)
		{
			m_dbName = dbName;
			m_start = start;
			m_end = end;
			m_isAll = isAll;
		}
		
		[PostParam("dbName")]
		protected string m_dbName;
		
		[PostParam("start")]
		protected int m_start;
		
		[PostParam("end")]
		protected int m_end;
		
		[PostParam("isAll")]
		protected bool m_isAll;
	}
}
