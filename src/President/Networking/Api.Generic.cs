/*
 * Generic base for API calls whose response is deserialized as T. The endpoint path and region key
 * come from the EntryPointAttribute on the concrete class. The URL is https, then the region as
 * the first host label, then the credential's API host, then the partial path. Post parameters are
 * the instance fields marked with PostParamAttribute, read and written by reflection. Every
 * Request overload funnels into ApiRequester.Request<T>, with the callback wrapped in SafeInvoke.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using President.Models;

namespace President.Networking {
    public abstract class Api<T> : Api {
        protected Api() {
        }

        protected static Logger logger = new Logger("api");

        public Api<T> InheritTokenFrom(Api api) {
            // A null api keeps this call's own generated token.
            if (api != null)
                requestToken = api.token;
            return this;
        }

        public static Type GetResponseType() {
            return typeof(T);
        }

        public override string GetPartialURL()
        {
            return this.GetType().GetAttribute<EntryPointAttribute>().prefixedPartialUrl;
        }

        public override string GetRegionApiKey()
        {
            return this.GetType().GetAttribute<EntryPointAttribute>().regeionApiKey;
        }

        public override string GetRegionURL()
        {
            var region = SingletonBehaviour<ApiRegionManager>.Instance.GetRegion(GetRegionApiKey());
            // Fallback order: the region manager's entry for this API key, then the saved player
            // preference, then the attribute's default region, then "near".
            if (string.IsNullOrEmpty(region)) {
                region = SingletonBehaviour<President.App.Main>.Instance.playerPrefsModel.region;
                if (string.IsNullOrEmpty(region)) {
                    region = this.GetType().GetAttribute<EntryPointAttribute>().defaultRegion;
                    if (string.IsNullOrEmpty(region)) {
                        region = "near";
                    }
                }
            }
            else if (region=="CITY_REGION") {
                // 오래된 원본 버전 사용시의 처리
                region = SingletonBehaviour<ApiRequester>.Instance.cityRegion;
            }

            return region;
        }

        public override string GetURL() {
            return "https://" + GetRegionURL() + "." + SingletonBehaviour<Credentials>.Instance.apiHost + GetPartialURL();
        }

        public override void SetPostParams(Dictionary<string, string> table) {
            EachPostParams((attr, f) => {
                // Every marked field needs an entry in table, because the dictionary indexer
                // throws on a missing key. Its string must also convert to the field's type
                // through Convert.ChangeType.
                f.SetValue(this, Convert.ChangeType(table[attr.name], f.FieldType));
            });
        }

        public override bool HasPostParams() {
            var cnt = 0;

            // True as soon as any marked field is found. The protected rcToken field from Api is
            // itself marked.
            EachPostParams((x, y) => {
                ++cnt;
            });

            return cnt > 0;
        }

        public override Hashtable GetPostParams() {
            var ret = new Hashtable();

            EachPostParams((attr, f) => {
                ret[attr.name] = f.GetValue(this);
            });
            
            return ret;
        }

        void EachPostParams(Action<PostParamAttribute, FieldInfo> callback) {
            // Public and non-public instance fields are scanned, and that includes the protected
            // requestToken field declared on Api.
            foreach (var f in GetType().GetFields(BindingFlags.FlattenHierarchy | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)) {
                var attr = f.GetAttribute<PostParamAttribute>();
                if (attr != null) {
                    callback(attr, f);
                }
            }
        }

        public override UnityEngine.YieldInstruction Request(Action<Error, object> callback) {
            // The object and T overloads drop the WWW and forward to the three-argument form.
            return Request((e, res, www) => {
                callback(e, res);
            });
        }

        public UnityEngine.YieldInstruction Request(Action<Error, T> callback) {
            return Request((e, res, www) => {
                callback(e, res);
            });
        }

        public UnityEngine.YieldInstruction Request(Action<Error, T, WWW> callback) {
            return SingletonBehaviour<ApiRequester>.Instance.Request<T>(
                this,
                (error, response, www) => {
                    Core.SafeInvokeExtensions.SafeInvoke(callback, error, response, www);
                });
        }

        public override string ToString() {
            var sb = new System.Text.StringBuilder();

            sb.Append(GetURL());
            sb.Append("{");

            var post = GetPostParams();
            // Each pair is written as key = JSON value followed by ", ", so the text ends with ",
            // }" when there are any parameters.
            foreach (var k in post.Keys) {
                sb.AppendFormat("{0} = {1}, ", k, Serializer.jsonSerializer.Serialize(post[k]));
            }

            sb.Append("}");

            return sb.ToString();
        }
    }
}
