/*
 * Exposes the profile screen's data from the user and setting models. It starts in a loading state
 * that stays on until VisitorModelLoadComplete clears it and marks the view model dirty so bound
 * views refresh.
 */
using President.Models;

namespace President.ViewModels
{
    /// <summary>
    /// プロフィールビューモデル
    /// </summary>
    public class ProfileViewModel : BasicViewModel
    {
        public Command OnChangeName;
        public Command OnChangeUserComment;
        public Command OnChangeAvatar;

        private UserModel model;
        private SettingModel settingModel;

        public ProfileViewModel(UserModel userModel, SettingModel settingModel)
        {
            this.model = userModel;
            this.settingModel = settingModel;

            loading = true;
        }

        /// <summary>ユーザーID(引き継ぎ用ID)</summary>
        public string userId         { get { return settingModel.inviteCode; } }

        /// <summary>そのユーザーの名前</summary>
        public string userName       { get { return model.name; } }

        /// <summary>そのユーザーのひと言コメント</summary>
        public string comment        { get { return model.comment; } }

        /// <summary>パスポートの公開設定</summary>
        public bool hasPassport      { get { return model.passport.isSetPassport; } }

        /// <summary>
        /// Read from the current session on every access, not from the models passed to the
        /// constructor.
        /// </summary>
        public bool isMulti          { get { return Session.current.isMulti; } }

        public bool loading { get; private set; }

        public void VisitorModelLoadComplete()
        {
            loading = false;
            SetDirty();
        }
	}
}
