/*
 * Two requests that each post one integer id under a PostParam key and are typed to receive a
 * MultiAreaModel: the first posts an area id, the second a multi-area id.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis 
{
	[EntryPoint("/multi-areas/create")]
	public class CreateMultiArea : Api<MultiAreaModel> 
	{
		[PostParam("areaId")]
		protected int m_area;

		public CreateMultiArea(int area)
		{
			m_area = area;
		}
	}
	
	
	[EntryPoint("/user-multi-areas/create")]
	public class CreateMultiAreaUser : Api<MultiAreaModel> 
	{
		[PostParam("multiAreaId")]
		protected int m_multiAreaId;
		
		public CreateMultiAreaUser(int multiAreaId)
		{
			m_multiAreaId = multiAreaId;
		}
	}
}
