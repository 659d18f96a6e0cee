// Stand-in for the game's server: the account transfer answers. A user registers a mail, a password and a
// secret question; a sign-in with that mail and password on another device answers the user's key and token,
// so that device logs in as the same user. Google and Facebook are sign-in services that never sign in here.

namespace GameServer
{
    public partial class Handlers
    {
        void AddAccountRoutes()
        {
            m_routes["/registers/create-bcity-account"] = CreateAccount;
            m_routes["/registers/change-pass-bcity"] = ChangeAccountPassword;
            m_routes["/registers/change-question"] = ChangeAccountQuestion;
            m_routes["/registers/auth-bcity"] = AuthAccount;
            m_routes["/registers/create-google-account"] = NoSignInService;
            m_routes["/registers/change-pass-google"] = NoSignInService;
            m_routes["/registers/auth-google"] = NoSignInService;
            m_routes["/registers/create-facebook-account"] = NoSignInService;
            m_routes["/registers/auth-facebook"] = NoSignInService;
        }

        static ApiResult Refused(string message)
        {
            return new ApiResult { response = null, error = Error("NON_CRITICAL", message), note = "refused: " + message };
        }

        /// <summary>/registers/create-bcity-account: the mail (not another user's), the password (as confirmed) and
        /// the secret question are kept for the user; its setting tells the login the account is registered.</summary>
        ApiResult CreateAccount(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var email = r.Raw("email") as string;
            var password = r.Raw("password") as string;
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
                return Refused("ERR_EMPTY_ACCOUNT");
            if (password != r.Raw("confirmPassword") as string)
                return Refused("ERR_PASSWORD_NOT_SAME");
            var other = m_server.users.ByEmail(email);
            if (other != null && other != r.user)
                return Refused("ERR_EMAIL_ALREADY_REGISTERED");
            r.user.email = email;
            r.user.accountPassword = password;
            r.user.secretQuestionType = IntParam(r, "secretQuestionType");
            r.user.secretAnswer = r.Raw("secretQuestionAnswer") as string;
            lock (r.user.setting)
            {
                r.user.setting["accountType"] = (int)President.Models.AccountType.PRESIDENT;
                r.user.setting["email"] = email;
            }
            return new ApiResult { note = "account " + email };
        }

        /// <summary>/registers/change-pass-bcity: the current password must be the one registered.</summary>
        ApiResult ChangeAccountPassword(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            if (r.user.accountPassword == null || r.user.accountPassword != r.Raw("currentPassword") as string)
                return Refused("ERR_PASSWORD_NOT_SAME");
            var password = r.Raw("newPassword") as string;
            if (string.IsNullOrEmpty(password) || password != r.Raw("newPasswordConfirm") as string)
                return Refused("ERR_PASSWORD_NOT_SAME");
            r.user.accountPassword = password;
            return new ApiResult { note = "password changed" };
        }

        ApiResult ChangeAccountQuestion(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            if (r.user.email == null) return Refused("ERR_ACCOUNT_NOT_REGISTERED");
            r.user.secretQuestionType = IntParam(r, "secretQuestionType");
            r.user.secretAnswer = r.Raw("secretQuestionAnswer") as string;
            return new ApiResult { note = "question " + r.user.secretQuestionType };
        }

        /// <summary>/registers/auth-bcity: the user registered with that mail and password: its key (uh) and its
        /// token (the header HandleLoginResponse reads); the device is the user's from now on.</summary>
        ApiResult AuthAccount(ApiRequest r)
        {
            var user = m_server.users.ByEmail(r.Raw("email") as string);
            if (user == null || user.accountPassword != r.Raw("password") as string)
                return Refused("ERR_ACCOUNT_NOT_FOUND");
            user.deviceId = r.Raw("deviceId") as string ?? user.deviceId;
            r.user = user;
            var result = new ApiResult { response = Map("uh", user.key), note = "signed in as " + user.email };
            result.headers["X-BRAROVIK-BCITY-TOKEN"] = user.token;
            return result;
        }

        ApiResult NoSignInService(ApiRequest r)
        {
            return Refused("ERR_SIGN_IN_SERVICE_UNAVAILABLE");
        }
    }
}
