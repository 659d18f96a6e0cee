/*
 * Request posting a total count and an area reference, both set through properties after
 * construction, and expecting a LayoutStartModel.
 */
using UnityEngine;
using President.Models.Defs;
using President.Networking;
using President.Models.Apis.Responses;

namespace President.Models.Apis
{
	[EntryPoint("/user-layout/start")]
	public class LayoutStart : Api<LayoutStartModel>
	{
		[PostParam("totalCount")]
		private int m_totalCount;
		
		/// <summary>
		/// The area goes out as a Def reference under the areaId key.
		/// </summary>
		[PostParam("areaId")]
		private Def<AreaDef>.Ref m_area;
		
		public int totalCount
		{
			get
			{
				return m_totalCount;
			}
			set
			{
				m_totalCount = value;
			}
		}
		
		public Def<AreaDef>.Ref area
		{
			get
			{
				return m_area;
			}
			set
			{
				m_area = value;
			}
		}
	}
}
