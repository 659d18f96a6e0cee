/*
 * A ranking row holding rank, point and user, all settable. rank and point are plain ints outside
 * and are converted to and from XorInt on each access.
 */
using UnityEngine;

namespace President.Models
{
	[Describe("ランキング画面でのデータ構造")]
	public class UserRankModel
	{
		[SerializableField("rank", "ランク"), Optional]
		protected XorInt m_rank;
		
		[SerializableField("point", "DP"), Optional]
		protected XorInt m_point;

		[SerializableField("user", "ユーザ"), Optional]
		protected UserRelationshipModel m_user;
		
		/// <summary>
		/// ランク
		/// </summary>
		/// <value>The rank.</value>
		public int rank {
			get {
				return m_rank;
			}
			set {
				m_rank = value;
			}
		}
		
		/// <summary>
		/// ポイント
		/// </summary>
		/// <value>The point.</value>
		public int point {
			get {
				return m_point;
			}
			set {
				m_point = value;
			}
		}
		
		public UserRelationshipModel user  {
			get {
				return m_user;
			}
			set {
				m_user = value;
			}
		}
	}
}
