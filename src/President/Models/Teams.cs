/*
 * A team collection with a lazily built index from user id to team, which Get(UserModel) uses. The
 * index stays cached until deserialization clears it, and users in no team get TeamModel.empty.
 */
using System.Collections.Generic;

namespace President.Models {
	/// <summary>
	/// チームのモデルのコレクションクラス
	/// </summary>
	public class Teams : CollectionManager<TeamModel>, IDeserializationHandler {
		/// <summary>
		/// 再構築フラグ
		/// </summary>
		private bool m_rebuilt;
		/// <summary>
		/// ユーザーとチーム情報の紐付けディクショナリ
		/// </summary>
		System.Collections.Generic.Dictionary<int, TeamModel> userToTeam = new Dictionary<int, TeamModel>();


		/// <summary>
		/// Loaded data may change team membership, so the flag is cleared first to force the index
		/// to rebuild.
		/// </summary>
		void IDeserializationHandler.OnDeserialize() {
			m_rebuilt = false;
			this.RebuildIndex();
		}

		/// <summary>
		/// チームのIDからモデルを取得する
		/// </summary>
		/// <param name="hasTeamId"></param>
		/// <returns></returns>
		public TeamModel Get(IHasTeamId hasTeamId) {
			return GetByHash(hasTeamId.GetTeamId().ToString());
		}

		/// <summary>
		/// ユーザーが所属するチームを取得する。
		/// </summary>
		/// <param name="user"></param>
		/// <returns></returns>
		public TeamModel Get(UserModel user) {
			RebuildIndex();
			if (userToTeam.ContainsKey(user.id)) {
				return userToTeam[user.id];
			}
			else {
				return TeamModel.empty;
			}
		}

		/// <summary>
		/// 再計算する。
		/// </summary>
		private void RebuildIndex() {
			if (m_rebuilt) return;

			userToTeam.Clear();
			foreach (TeamModel team in this) {
				foreach (Users.Ref user in team.users) {
					// A user listed in several teams maps to the last team visited.
					userToTeam[user.id] = team;
				}
			}
			m_rebuilt = true;
		}
	}
}
