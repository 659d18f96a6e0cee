/*
 * Checks ownership by passing the model's user and the given UserModel or Users.Ref to IsSameUser.
 */
namespace President.Models
{
    internal static class IOwnedByUserExtensions
    {
        /// <summary>
        /// ユーザ情報が一致するかどうかの判定を行う拡張メソッド
        /// </summary>
        /// <remarks>
        /// IOwnedByUserを実装したクラスのインスタンスは、IsOwnの拡張メソッドが使用できます。＋
        /// Userの情報が存在するかどうかを調べる際は、このメソッドを使うと良い
        /// </remarks>
        public static bool IsOwned(this IOwnedByUser model, UserModel user)
        {
            return model.user.IsSameUser(user);
        }

        public static bool IsOwned(this IOwnedByUser model, Users.Ref user)
        {
            return model.user.IsSameUser(user);
        }
    }
}
