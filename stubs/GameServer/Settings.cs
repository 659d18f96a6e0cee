// Stand-in for the game's server: the user-settings answers. Each change is kept in the user's setting
// tree, which the login sends back (SingleLoginModel.setting).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class Handlers
    {
        void AddSettingRoutes()
        {
            m_routes["/user-settings/set-push"] = r => SetFlag(r, "enablePush", (bool)r.Typed("enable"));
            m_routes["/user-settings/set-push-pvp"] = r => SetFlag(r, "enablePushPvp", (bool)r.Typed("enable"));
            m_routes["/user-settings/set-inapp-notification"] = r => SetFlag(r, "enableInAppNotification", (bool)r.Typed("enable"));
            // SetStopper / ResetStopper answer a SuccessModel.
            m_routes["/user-settings/set-stopper"] = r => Succeeded(SetFlag(r, "enableStopper", true));
            m_routes["/user-settings/reset-stopper"] = r => Succeeded(SetFlag(r, "enableStopper", false));
            m_routes["/user-settings/set-password"] = SetParentalPassword;
            m_routes["/user-settings/reset-password"] = ResetParentalPassword;
        }

        /// <summary>/user-settings/set-password: the parental password, when it matches its confirmation, is
        /// kept and security is on.</summary>
        ApiResult SetParentalPassword(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var password = r.Raw("password") as string;
            if (string.IsNullOrEmpty(password) || password != r.Raw("confirmPassword") as string)
                return new ApiResult { response = Map("success", 0, "reason", "ERR_PASSWORD_INVALID") };
            r.user.parentalPassword = password;
            lock (r.user.setting) r.user.setting["enableSecurity"] = true;
            return new ApiResult { response = Map("success", 1, "reason", ""), note = "parental password set" };
        }

        /// <summary>/user-settings/reset-password: the password set, given again, is dropped and security is off.</summary>
        ApiResult ResetParentalPassword(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            if (r.user.parentalPassword == null || r.user.parentalPassword != r.Raw("password") as string)
                return new ApiResult { response = Map("success", 0, "reason", "ERR_PASSWORD_NOT_SAME"), note = "not the password set" };
            r.user.parentalPassword = null;
            lock (r.user.setting) r.user.setting["enableSecurity"] = false;
            return new ApiResult { response = Map("success", 1, "reason", ""), note = "parental password reset" };
        }

        static ApiResult SetFlag(ApiRequest r, string name, bool value)
        {
            if (r.user == null)
                return new ApiResult { response = null, error = Error("CRITICAL", "unknown user") };
            lock (r.user.setting) r.user.setting[name] = value;
            return new ApiResult { note = name + " " + value };
        }

        static ApiResult Succeeded(ApiResult result)
        {
            if (result.error == null) result.response = Map("success", 1, "reason", "");
            return result;
        }
    }
}
