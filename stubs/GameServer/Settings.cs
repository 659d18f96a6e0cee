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
