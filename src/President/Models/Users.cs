using System.Collections.Generic;
namespace President.Models {
	/// <summary>
	/// ユーザーモデルのコレクションクラス
	/// </summary>
	public class Users : CollectionManager<UserModel> {
		
		/// <summary>
		/// 参照クラス
		/// </summary>
		public class Ref : CollectionManager<UserModel>.Ref, IHasTeamId, IHasUserId {
			/// <summary>
			/// 空の参照
			/// </summary>
			public static readonly Ref empty= new Ref();

			/// <summary>
			/// チームのID
			/// </summary>
			private int m_teamId;
			/// <summary>
			/// The team id is cached after the first positive lookup. 0 is never cached, so an
			/// unknown id is looked up again on each read, and it stays 0 while the user is not in
			/// the current session.
			/// </summary>
			int IHasTeamId.teamId { 
				get {  
					if (m_teamId > 0) return m_teamId;
					UserModel v = GetValue(Session.current);
					if (v == null) return 0;
					m_teamId = ((IHasTeamId)v).teamId;
					return m_teamId;
				} 
			}

			/// <summary>
			/// ユーザーID
			/// </summary>
			public int id {
				get;
				private set;
			}

			/// <summary>
			/// コンストラクタ
			/// </summary>
			public Ref() { }

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="user"></param>
			public Ref(UserModel user) : this(user.id) { }

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="id"></param>
			public Ref(int id) {
				this.id = id;
				// The hash is the id's decimal string, the same form that Teams passes to
				// GetByHash.
				this.m_hash = id.ToString();
			}

			/// <summary>
			/// シリアライズする
			/// </summary>
			/// <param name="ctx"></param>
			/// <returns></returns>
			public override object Serialize(SerializationContext ctx) {
				// Written as the bare int id, which matches the int type that GetSchema reports.
				return id;
			}

			/// <summary>
			/// 値を取得する
			/// </summary>
			public UserModel GetValue(Session session) {
				return session.RetrieveUser(this.id);
			}

			/// <summary>
			/// ユーザーのDictionaryから参照のIDに合致するモデルを取得する
			/// </summary>
			/// <param name="users"></param>
			/// <returns></returns>
			public UserModel GetValue(System.Collections.Generic.Dictionary<int, UserModel> users) {
				UserModel value;
				// Returns null when the id is not in the dictionary.
				users.TryGetValue(this.id, out value);
				return value;
			}

			/// <summary>
			/// デシリアライズ
			/// </summary>
			/// <param name="ctx"></param>
			/// <param name="o"></param>
			public override void Deserialize(SerializationContext ctx, object o) {
				// A null payload leaves id and hash unchanged, so a new Ref keeps id 0.
				if (o == null) {
					return;
				}
				// Accepts any convertible value, so a long 42 becomes 42. Values outside int range
				// throw OverflowException.
				id = (int)System.Convert.ChangeType(o, typeof(int));
				this.m_hash = id.ToString();
			}

			/// <summary>
			/// 比較
			/// </summary>
			/// <param name="user"></param>
			/// <returns></returns>
			protected bool Equals(Ref user) {
				return this.IsSameUser(user);
			}

			/// <summary>
			/// 比較
			/// </summary>
			/// <param name="user"></param>
			/// <returns></returns>
			protected bool Equals(UserModel user) {
				return this.IsSameUser(user);
			}

			/// <summary>
			/// スキームを取得する
			/// </summary>
			/// <returns></returns>
			public static object GetSchema() {
				return typeof(int);
			}
		} // Users.Ref
	} // Users

	public class UserComparer : System.Collections.Generic.IEqualityComparer<Users.Ref> {
		public static UserComparer comparer = new UserComparer();
		public bool Equals(Users.Ref v1, Users.Ref v2) {
			// Two null refs are not equal. GetHashCode throws on null.
			return v1 != null && v2 != null && v1.id.Equals(v2.id);
		}

		public int GetHashCode(Users.Ref v) {
			return v.id.GetHashCode();
		}
	}
} // President.Models
