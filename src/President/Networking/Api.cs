/*
 * Non-generic base of every API call. It declares the URL, region and post-parameter contract that
 * Api<T> implements. It carries a per-instance request token sent as rcToken, plus a wait-signal
 * flag. A static list of WeakReference<Api> entries, guarded by one lock object, records calls
 * through Add and Remove, and Dump logs the entries still reported alive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models;

namespace President.Networking {
    public abstract class Api {
        [PostParam("rcToken")]
        protected string requestToken = HashGenerator.defaultGenerator.Generate();

        //-----------------------------------

        public abstract UnityEngine.YieldInstruction Request(Action<Error, object> callback);

        public abstract string GetPartialURL();
        public abstract string GetURL();
        public abstract string GetRegionURL();
        public abstract string GetRegionApiKey();

        public abstract bool HasPostParams();
        public abstract void SetPostParams(Dictionary<string, string> table);
        public abstract Hashtable GetPostParams();

        public string token
        {
            get {
                return requestToken;
            }
        }

        //---------------------------------------------
        public bool waitSignal {
            get;
            private set;
        }

        public void SetWaitSignal(bool wait)
        {
            waitSignal = wait;
        }
        
        public Api() {
        }

        ~Api() {
        }
        //--------------------------------------
        static object lockRoot = new object();
        static List<WeakReference<Api>> s_apis = new List<WeakReference<Api>>();

        public static void Add(Api api)
        {
            lock (lockRoot)
            {
                s_apis.Add(new WeakReference<Api>(api));
            }
        }

        public static void Remove(Api api)
        {
            lock (lockRoot)
            {
                // Rebuilds the list without the given api and also drops entries whose IsAlive is
                // false.
                s_apis = s_apis.Where(x => x.IsAlive && x.Target != api).ToList();
            }
        }

        public static void Dump()
        {
            Debug.Log("dump apis");
            lock (lockRoot)
            {
                // Runs under the same lock as Add and Remove, so the list is not swapped while it
                // is being logged.
                foreach (var weak in s_apis.Where(x => x.IsAlive))
                {
                    Debug.Log(string.Format("{0}", weak.Target));
                }
            }
        }
    }
}
