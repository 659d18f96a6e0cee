using UnityEngine;
using System;
using BestHTTP;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using System.Collections;
using System.Threading;
using System.Collections.Generic;
using System.Security.Cryptography;

using System.Linq;
using ThreadState = System.Threading.ThreadState;
using President;
using Core;

#if UNITY_EDITOR
#endif

namespace President.App
{
    public class DefManager : SingletonBehaviour<DefManager>
    {
        const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        static public event Action<string, System.Exception> OnCatchException = (name, e) => { };
        static public bool isLoading { get; private set; }
        static bool m_isInitialized = false;
        static public bool isInitialized { get { return m_isInitialized && !isLoading; } }

        static LoadingProgress m_defLoadingContext = null;
        static public IProgressable loadingContext { get { return m_defLoadingContext; } }

        private static Logger logger = new Logger("def.manager");

        /// <summary>
        /// A skill coin's speed and frame (GridFacade.AddCoin), and the effect of the coin that
        /// brings a drawn card; this version's data has none of these, so they are fixed here.
        /// </summary>
        public const float SkillCoinSpeed = 1f;
        public const int SkillCoinFrame = 0;
        public const string SkillCoinGetPlusCard = "SkillFX_GetPlusCard";

        static public void MarkUninitialize()
        {
            m_isInitialized = false;
        }   

        static public void InitialLoad(Action onComplete)
        {
            Instance.StartCoroutine(_Load(onComplete));
        }

        static public void Load(Action onComplete)
        {
            Instance.StartCoroutine(_Load(onComplete));
        }

        public int GetVersion()
        {
            return AssetVersionManager.Instance.GetVersionForDirectory("Def");
        }

        static public void ReloadAll()
        {
            var defNames = DefTypes.GetTypes().Select(x => GetTypeName(x)).ToArray();
            Load(defNames, () => { /* ok, loaded at all def */ });
        }

        static int threadQueueCount = 0;
        static IEnumerator _Load(Action onComplete, bool threading = true)
        {
            while (isLoading)
                yield return null;

            {
                isLoading = true;
                m_defLoadingContext = new LoadingProgress();

                var types = DefTypes.GetListTypes().ToArray();

                int loadingCount = types.Length;

                var crs = types.Select((x, i) => Instance.StartCoroutine(LoadFromWeb(x, threading, false, false, i, () => --loadingCount))).ToArray();

                while (loadingCount > 0)
                    yield return 0;
            }

            m_isInitialized = true;
            isLoading = false;
            m_defLoadingContext = null;

            onComplete();
        }

        static public void Load(string[] defNames, Action onComplete)
        {
            Instance.StartCoroutine(_Load(defNames, onComplete));
        }

        static public IEnumerator _Load(string[] defNames, Action onComplete)
        {
            while (isLoading)
                yield return null;

            isLoading = true;

            var types = DefTypes.GetListTypes()
                .Where(type => defNames.Contains(GetTypeName(type.GetGenericArguments()[0])));

            var crs = types.Select((x, i) => Instance.StartCoroutine(LoadFromWeb(x, true, true, false, i))).ToArray();

            foreach (var cr in crs)
                yield return cr;

            isLoading = false;

            onComplete();
        }

        static public IEnumerator LoadFromWeb(Type type, bool threading = true, bool prepare = false, bool dontUseCache = false, int delay = 0, Action callback = null)
        {
            Type valueType = type.GetGenericArguments()[0];
            Type defType = typeof(Def<>).MakeGenericType(valueType);
            string typeName = GetTypeName(valueType);

            var location = AssetManager.instance.GetLocation(AssetType.Def, typeName);
#if DEBUG && UNITY_EDITOR
            DateTime before = DateTime.Now;
#endif
            if (delay > 0)
                yield return new WaitForSeconds(0.2f * delay);

			isLoading = true;

            byte[] bytes = null;

            yield return Instance.StartCoroutine(AssetManager.instance.LoadBinary(location, dontUseCache).AsCoroutine());

            bytes = location.asset as byte[];

            if (bytes == null)
            {
#if DEBUG && UNITY_EDITOR
                UnityEngine.Debug.Log("<--- end loading " + (DateTime.Now - before).TotalMilliseconds + "ms " + GetTypeName(valueType));
#endif
                (defType.GetProperty("isLoaded", flags)
                     .GetSetMethod(true))
                     .Invoke(null, new object[] { true });

                if (callback != null)
                    callback();

                yield break;
            }

            object loaded = null;
            Exception exish = null;

            try
            {
                loaded = LoadFromMsgPack(type, bytes);
            }
            catch (Exception e)
            {
                exish = e;
            }

            if (exish != null)
            {
                if (callback != null)
                    callback();

                OnCatchException(typeName, exish);
                yield break;
            }

            if (loaded == null)
            {
#if DEBUG && UNITY_EDITOR
                UnityEngine.Debug.Log("<--- end loading");
#endif
                if (callback != null)
                    callback();

                yield break;
            }

            defType.GetField("m_values", flags).SetValue(null, loaded);
            defType.GetProperty("isLoaded", flags)
                .GetSetMethod(true)
                .Invoke(null, new object[] { true });

            logger.Debug("Loaded: " + type);

#if DEBUG && UNITY_EDITOR
            UnityEngine.Debug.Log("<--- end loading" + ((DateTime.Now - before).TotalMilliseconds) + "ms " + GetTypeName(valueType));
#endif
            if (callback != null)
                callback();
        }

        static public void Unload()
        {
            foreach (var type in DefTypes.GetListTypes())
            {
                var t = type.GetGenericArguments()[0];
                var method = t.GetMethod("Unload", flags);
                method.Invoke(null, null);
            }
        }

        static public void Reload()
        {
            foreach (var type in DefTypes.GetListTypes())
            {
                var t = type.GetGenericArguments()[0];
                var method = t.GetMethod("Reload", flags);
                method.Invoke(null, null);
            }
        }

        static object LoadFromMsgPack(Type t, byte[] bytes)
        {
            return ObjSerializer.Deserialize(t, MsgPack.Deserialize(bytes));
        }

        static object LoadFromJSON(Type t, string str)
        {
            return Serializer.jsonSerializer.Deserialize(t, str);
        }

        static string GetTypeName(Type t)
        {
            return t.ToString().Split(new char[] { '.' }).Last();
        }

        private static string ByteArrayToString(byte[] ba)
        {
            var hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        private static bool BytesEquals(byte[] a, byte[] b)
        {
            if (a.Length != b.Length)
                return false;
            
            for(int i = 0; i < a.Length; ++i)
                if (a[i] != b[i])
                    return false;
            return true;
        }
    }
}

namespace Core
{
    class LoadingProgress : IProgressable
    {
        float IProgressable.value { get { return progress; } }

        public float progress { get { return (float)completeCount / (float)loadingCount; } }
        public int completeCount = 0;
        public int loadingCount = 0;
    }
}
