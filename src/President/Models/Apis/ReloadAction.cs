/*
 * Requests that re-fetch actions from a given version up to the latest. The abstract base sends
 * its sequence number as the version parameter; the subclasses add either the social user and area
 * ids or a multiplayer area id.
 */
using President.Models;
using President.Networking;

namespace President.Models.Apis
{
    public abstract class ReloadAction : Api<None>
    {
        [PostParam("version")]
        protected int m_seqId;

        public ReloadAction(int seq)
        {
            m_seqId = seq;
        }
    }

	[EntryPoint("/social-plays/request", "指定バージョンを含めて最新までのアクションを再要求")]
	public class ReloadSocialAction : ReloadAction
	{
		[PostParam("userId")]
		protected int m_userId;
		[PostParam("areaId")]
		protected int m_areaId;
		
		public ReloadSocialAction(int seq, UserModel user) : base(seq)
		{
			// Reads id and areaId from the user at construction, so user must not be null.
			m_userId = user.id;
			m_areaId = user.areaId;
		}
	}


	[EntryPoint("/multi-plays/request", "指定バージョンを含めて最新までのアクションを再要求")]
	public class ReloadMultiAction : ReloadAction
	{
		[PostParam("multiAreaId")]
		protected int m_multiAreaId;
		
		public ReloadMultiAction(int seq , int multiAreaId) : base(seq)
		{
			m_multiAreaId = multiAreaId;
		}
	}
}
