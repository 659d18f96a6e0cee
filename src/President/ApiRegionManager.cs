/*
 * Keeps a per-API region lookup filled from a single region request. RequestApiRegions fetches the
 * region model with retries. On success it stores the asset region and merges each api/region pair
 * into the dictionary that GetRegion reads. Before that succeeds, GetRegion returns null for any
 * key.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;

using President.Models;
using President.Networking;
using President.Models.Apis;

namespace President {
    public class ApiRegionManager : SingletonBehaviour<ApiRegionManager> {
        string m_assetRegion;
        public string assetRegion {
            get {
                return m_assetRegion;
            }
        }

        Dictionary<string, string> regions = new Dictionary<string, string>();

        public string GetRegion(string api) {
            string ret = null;
            // On a miss TryGetValue leaves ret null, so an unknown API yields null instead of
            // throwing.
            regions.TryGetValue(api, out ret);
            return ret;
        }

        void SetRegions(ApiRegionModel[] apiRegions) {
            foreach (var v in apiRegions) {
                SetRegion(v);
            }
        }

        /// <summary>
        /// A later pair for the same api overwrites the earlier one, so duplicates in one response
        /// keep the last region.
        /// </summary>
        void SetRegion(ApiRegionModel apiRegion) {
            if (regions.ContainsKey(apiRegion.api)) {
                regions[apiRegion.api] = apiRegion.region;
            }
            else {
                regions.Add(apiRegion.api, apiRegion.region);
            }
        }

        public void RequestApiRegions(Action<Error> onComplete) {
            new Region().RequestWithRetry((error, model) => {
                // On an error or a missing list, the stored regions and asset region are left as
                // they were, and the caller still gets the error.
                if (error.hasError || model.apiRegions == null) {
                    onComplete(error);
                    return;
                }
                m_assetRegion = model.region;
                SetRegions(model.apiRegions);
                onComplete(error);
            });
        }
    }
}
