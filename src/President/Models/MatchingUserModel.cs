/*
 * Serialized summary of a user for matchmaking: ID, name, passport, rating, rank and an optional
 * comment. Integer fields are XorInt behind int properties, and the comment string is stored
 * wrapped in a CommentModel.
 */
namespace President.Models
{
	public class MatchingUserModel : IHasRank
	{
		[Optional]
		[SerializableField( "id", "ユーザーID" )]
		protected XorInt m_id = null;

		public int id { get { return m_id; } set { m_id = value; } }

		[SerializableField( "name", "ユーザーの名前" )]
		protected string m_name = null;

		public string name { get { return m_name; } set { m_name = value; } }

		[SerializableField( "passport", "パスポート" )]
		protected PassportModel m_passport = null;

		public PassportModel passport { get { return m_passport; } set { m_passport = value; } }

		[SerializableField( "rating", "称号" )]
		protected RatingModel m_rating = null;

		public RatingModel rating { get { return m_rating; } }

		[SerializableField( "rank", "ランク" )]
		protected XorInt m_rank = null;

		public int rank { get { return m_rank; } set { m_rank = value; } }

		[Optional]
		[SerializableField( "comment", "コメント" )]
		protected CommentModel m_comment = null;

		public string comment { get { return m_comment; } set { m_comment = new CommentModel(value); } }


		public MatchingUserModel()
		{
		}
		/// <summary>
		/// Copies only name, passport and rating from the UserModel; id, rank and comment stay null
		/// until set through their properties.
		/// </summary>
		public MatchingUserModel(UserModel user)
		{
			m_name = user.name;
			m_passport = user.passport;
			m_rating = user.rating;
		}
	}
}
