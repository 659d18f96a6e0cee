/*
 * Request that binds a social play session for a user and an area; the parameterless constructor
 * leaves both ids at zero.
 */
using President.Networking;

namespace President.Models.Apis
{
	[EntryPoint("/social-plays/bind")]
	public class PrepareSocial : Api<MsgSocialSettingModel>
	{
		[PostParam("userId")]
		protected int m_userId;
		[PostParam("areaId")]
		protected int m_areaId;
		
		public PrepareSocial() {}
		public PrepareSocial(int userId, int areaId)
		{
		    m_userId = userId;
			m_areaId = areaId;
		}
	}
}
