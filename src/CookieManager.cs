/*
 * Holds the session cookie string as a singleton and persists it in PlayerPrefs under
 * COOKIE_STORE_KEY so it survives restarts. GetCookie reloads the stored value whenever the
 * in-memory one is empty and refreshes MainToken on every call. SetCookie replaces and saves the
 * cookie and clears the parsed name/value cache, which GetCookieValue rebuilds on demand.
 * IsValidCookie parses a candidate string on its own and accepts it only when its domain entry
 * equals the default credentials' domain.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using President.Networking;

public class CookieManager : Singleton<CookieManager>
{
    public const string COOKIE_STORE_KEY = "COOKIE_STORE";
    private const string COOKIE_KEY_DOMAIN = "domain";
    private const string COOKIE_KEY_PATH = "path";
    private const string COOKIE_KEY_PT = "pt";

    private static readonly Logger logger = new Logger("Networking.Cookie");
    /// <summary>
    /// Parsed pairs of the current cookie, shared by all callers.
    /// </summary>
    private static readonly Dictionary<string, string> cookieDictionary = new Dictionary<string, string>();

    private string m_Cookie = string.Empty;
    public string MainToken = string.Empty;

    public string Cookie
    {
        get { return m_Cookie; }
        private set { m_Cookie = value; }
    }

    protected override void Initialize()
    {
        GetCookie();
    }

    public static bool IsValidCookie(string rawCookie)
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();

        GenerateCookieDictionary(rawCookie, dictionary);

        if (!dictionary.ContainsKey(COOKIE_KEY_DOMAIN))
        {
            CookieManager.logger.Error("IsValidCookie Error domain is null");
            return false;
        }

        if (!GetCookieDomain().Equals(dictionary[COOKIE_KEY_DOMAIN]))
        {
            CookieManager.logger.Error(
                "IsValidCookie Error domain is inValid\trowCookieDomain=" 
                + dictionary[COOKIE_KEY_DOMAIN] 
                + "\tcorrectCookie=" 
                + GetCookieDomain());
            
            return false;
        }

        return true;
    }

    private static void GenerateCookieDictionary(string rawCookie, Dictionary<string, string> dic)
    {
        // Splits on ';' and then on '=', keeping only the first two pieces, so a value containing
        // '=' is cut at it and a part without '=' is skipped. For example, "a=1; domain=x" yields
        // a→1 and domain→x. Keys are added with Add, so a repeated name throws.
        string[] sepretedParameters = rawCookie.Split(';');
        foreach (string parameter in sepretedParameters)
        {
            if (string.IsNullOrEmpty(parameter)) continue;

            string[] sepratedPair = parameter.Split('=');

            if (2 <= sepratedPair.Length)
            {
                dic.Add(sepratedPair[0].Trim(), sepratedPair[1].Trim());
            }
        }
    }

    private static string GetCookieDomain()
    {
        Credentials credentials = Credentials.defaultCredentials;
        return credentials.domain;
    }

    public static string ExtractMainToken()
    {
        // The greedy capture runs from an '=' to the last "%3A" on the line. Each non-empty
        // capture overwrites MainToken, so the last match wins.
        MatchCollection collection = Regex.Matches(Singleton<CookieManager>.I.Cookie, "=(?<mainToken>.+)%3A");
        foreach (Match match in collection)
        {
            string mainToken = match.Groups["mainToken"].Value;
            if (string.IsNullOrEmpty(mainToken)) continue;

            Singleton<CookieManager>.I.MainToken = mainToken;
        }
        return null;
    }

    public static void SetCookie(string cookie)
    {
        Singleton<CookieManager>.I.Cookie = cookie;
        cookieDictionary.Clear();
        PlayerPrefs.SetString(COOKIE_STORE_KEY, cookie);
        PlayerPrefs.Save();
    }

    public static string GetCookieName()
    {
        // The name is everything before the first '='; a cookie without '=' yields an empty
        // string.
        int startIndex = GetCookie().IndexOf('=');
        if (startIndex < 0)
        {
            return string.Empty;
        }
        return GetCookie().Substring(0, startIndex);
    }

    public static string GetCookieValue(string name)
    {
        // An empty cache counts as not yet parsed, so a cookie with no pairs is reparsed on every
        // lookup.
        if (cookieDictionary.Count <= 0) GenerateCookieDictionary(Singleton<CookieManager>.I.Cookie, cookieDictionary);
        if (!cookieDictionary.ContainsKey(name)) return null;
        return cookieDictionary[name];
    }

    public static string getPtCookieName()
    {
        return COOKIE_KEY_PT;
    }

    public static string GetPtCookieValue()
    {
        return GetCookieValue(COOKIE_KEY_PT);
    }

    public static bool HasCookie()
    {
        return GetCookie().Length > 0;
    }

    public static string GetCookie()
    {
        if (string.IsNullOrEmpty(Singleton<CookieManager>.I.Cookie))
        {
            Singleton<CookieManager>.I.Cookie = PlayerPrefs.GetString(COOKIE_STORE_KEY, string.Empty);
        }
        
        ExtractMainToken();

        return Singleton<CookieManager>.I.Cookie;
    }

    public void OnApplicationQuit()
    {
        PlayerPrefs.SetString(COOKIE_STORE_KEY, Singleton<CookieManager>.I.Cookie);
        PlayerPrefs.Save();
    }
}
