/*
 * Two join requests. JoinMulti carries a multi-area id tagged SerializableField and expects None.
 * JoinSocial posts a target user id and a forceNpc flag, which is false unless given, and returns
 * the visitors as a list of VisitorModel.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Models.Apis.Responses;
using President.Networking;

namespace President.Models.Apis
{
	[EntryPoint("/multi-plays/join", "自分のソーシャルチャネルにつなぐ")]
	public class JoinMulti : Api<None>
	{
		[SerializableField("multiAreaId")]
		protected int m_multiAreaId;

		public JoinMulti(int multiAreaId)
		{
			m_multiAreaId = multiAreaId;
		}
	}
	
	
	[EntryPoint("/social-plays/join", "自分のソーシャルチャネルにつなぐ")]
	public class JoinSocial : Api<List<VisitorModel>>
	{
		[PostParam("forceNpc")]
		protected bool m_forceNpc;
		
		[PostParam("userId", "飛ぶ先のユーザーID, 相手がくる場合は自分のID")]
		protected int m_userId;
		
		public JoinSocial(int userId, bool forceNpc = false) 
		{
			m_userId = userId;
			m_forceNpc = forceNpc;
		}
	}
}
