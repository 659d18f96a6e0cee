using UnityEngine;
using President.Models;

namespace President.ViewModels
{
    /// <summary>
    /// パスワード設定画面
    /// </summary>
    public class SecurityViewModel : BasicViewModel
    {
        // OK（設定）押したとき
        public Command OnOk;

        // パスワード登録を押した時
        public CommandWithArg OnInputPassword;

        // 確認用パスワード登録を押した時
        public CommandWithArg OnInputConfirmPassword;
    }
}
