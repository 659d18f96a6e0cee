/*
 * Holds one HTTP request: its URL, POST body, headers, delay, a context number and a completion
 * callback. The headers are built in the constructor from the cookie, app and definition versions,
 * and the stored player prefs. Start creates the WWW, which begins the request. Finish is called
 * afterward to set finished and report the result through the callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Security.Cryptography;
using Core;

namespace President.Networking
{
    class HTTPEntry
    {
        static Logger logger = new Logger("networking.http");

        /// <summary>
        /// Static and shared by all entries; it is computed on the first call and then reused.
        /// </summary>
        static string packageName = null;
        public bool finished { get; private set; }

        public string url;
        public WWW www { get; private set; }
        public byte[] postParams { get; private set; }

        public Hashtable header { get; private set; }

        public int context;
        public float delay;
        public Action<Error, WWW> callback;

        public static string GetPackageName()
        {
            if (packageName != null)
            {
                return packageName;
            }

            // In the editor a fixed string is used; on a device the name comes from the native
            // layer.
            if (Application.isEditor)
            {
                packageName = "jp.selrovio.scs.unity";
            }
            else
            {
                packageName = Native.getPackageName();
            }

            return packageName;
        }

        public HTTPEntry(string url, byte[] postParams, float delay, int context, Action<Error, WWW> callback)
        {
            this.url = url;
            this.postParams = postParams;
            // Headers are built at construction, so the cookie and token are the values current
            // then, not when Start runs.
            this.header = CreateHeader();
            this.delay = delay;
            this.context = context;
            this.callback = callback;
        }

        /// <summary>
        /// Finish reads www, so Start must be called before it.
        /// </summary>
        public void Start()
        {
            this.www = new WWW(url, postParams, header);
        }

        public void Finish(bool succeeded)
        {
            finished = true;

            if (!succeeded)
            {
                callback.SafeInvoke(Error.CreateUnknown(www.error), www);
            }
            else if (string.IsNullOrEmpty(www.error))
            {
                callback.SafeInvoke(Error.None, www);
            }
            else
            {
                logger.Prefix(context).Error(www.error);
                callback.SafeInvoke(Error.CreateUnknown(www.error), www);
            }
        }

        static Hashtable CreateHeader()
        {
            var header = new Hashtable();
            header.Add("Cookie", CookieManager.GetCookie());
            header.Add("Accept-Language", "en");
            header.Add("X-BRAROVIK-BCITY-BUNDLENAME", GetPackageName());
            header.Add("X-BRAROVIK-BCITY-APV", NetworkNative.getNativeVersionName());
            header.Add("X-BRAROVIK-BCITY-ACV", App.Env.compatibilityVersion);
            header.Add("X-BRAROVIK-BCITY-AMV", App.Env.minorVersion);
            header.Add("X-BRAROVIK-BCITY-ADV", App.DefManager.Instance.GetVersion());

            var pps = App.Main.Instance.playerPrefsModel;

            // Token, region and database-number headers are added only when their stored value is
            // non-empty. The token is also handed to Token.setToken.
            if (!string.IsNullOrEmpty(pps.token))
            {
                header.Add("X-BRAROVIK-BCITY-TOKEN", pps.token);
                Token.setToken(pps.token);
            }

            if (!string.IsNullOrEmpty(pps.region))
            {
                header.Add("X-BRAROVIK-BCITY-REGION", pps.region);
            }

            if (!string.IsNullOrEmpty(pps.dbno))
            {
                header.Add("X-BRAROVIK-BCITY-DBNO", pps.dbno);
            }

            return header;
        }
    }
}
