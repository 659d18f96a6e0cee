/*
 * Connection state made of a status, a list of host URLs and a token.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	public class FriendStatusModel : IHasMultiPlaySetting
	{
		[SerializableField("status","Nodeへの接続状態")]
		protected FriendNodeStatus m_status;
		
		[SerializableField("urls","接続するNodeServerのurllist")]
		protected List<string> m_hosts;
		
		[SerializableField("token","token")]
		protected string m_token;

		public FriendStatusModel()
		{}

		public FriendNodeStatus status
		{
			get
			{
				return m_status;
			}
		}

		public List<string> hosts
		{
			get
			{
				return m_hosts;
			}
		}

		public string host
		{
			get
			{
				// Always the first entry of hosts. First throws InvalidOperationException when the
				// list is empty.
				return m_hosts.First();
			}
		}

		public string token {
			get {
				return m_token;
			}
		}
	}
}
