/*
 * Supplies localized UI and error text from MessageData assets loaded through Resources, indexed
 * by enum values cast to int. Initialize, which Apply reruns, records each common string's base
 * length and then loads the Common, error and ErrorCode tables for the current language suffix.
 * The static GetString overloads read those tables from the singleton and turn escape markers into
 * real newlines and commas. Error lookups return a pair holding the message text and the code
 * text.
 */
using Message;
using System;
using System.Collections.Generic;
using UnityEngine;
using President;

public class GameString : Singleton<GameString>
{
    public MessageData commonMsgData, errorMsgData, errorCodeData, clientErrorMsgData;
    public GameString.FontInfo[] Fonts;
    public Material DefaultMaterial;

    /// <summary>
    /// Lengths of the common strings, indexed by Common_msg value cast to int.
    /// </summary>
    private List<int> commonMsgDataSize = new List<int>();

    [Serializable]
    public class FontInfo
    {
        public MessageData.LANGUAGE Language;
        public Font FontFile;
        public float LineSpace;
        public Shader normalShader;
        public Shader outlinedShader;
    }

    static public string GetString(Common_msg msg)
    {
        if (Singleton<GameString>.I == null)
        {
            UnityEngine.Debug.LogWarning("error 1");
            return MessageData.GetEmptyOrObject(msg);
        }

        if (Singleton<GameString>.I.commonMsgData == null)
        {
            UnityEngine.Debug.LogWarning("error 2");
            return MessageData.GetEmptyOrObject(msg);
        }

        string msgData = Singleton<GameString>.I.commonMsgData.GetString((int)msg, msg);
        // Markers are replaced in order: a literal backslash-n and <BR> become newlines, and <CM>
        // becomes a comma. For example, "A<BR>B<CM>C" becomes "A", a newline, then "B,C".
        return msgData.Replace("\\n", "\n").Replace("<BR>", "\n").Replace("<CM>", ",");
    }

    static public string[] GetString(error_msg msg)
    {
        if (Singleton<GameString>.I == null)
        {
            return new string[] { string.Empty, string.Empty };
        }

        if (Singleton<GameString>.I.errorMsgData == null)
        {
            return new string[] { string.Empty, string.Empty };
        }

        // Index 0 is the message text and index 1 the code text, both looked up with the same enum
        // index.
        return new string[] { Singleton<GameString>.I.errorMsgData.GetString((int)msg).Replace("\\n", "\n").Replace("<BR>", "\n").Replace("<CM>", ","), Singleton<GameString>.I.errorCodeData.GetString((int)msg).Replace("\\n", "\n").Replace("<BR>", "\n").Replace("<CM>", ",") };
    }

    static public string GetString(Client_error_msg msg)
    {
        if (Singleton<GameString>.I == null)
        {
            return string.Empty;
        }

        if (Singleton<GameString>.I.clientErrorMsgData == null)
        {
            return string.Empty;
        }

        return DecodeString(Singleton<GameString>.I.clientErrorMsgData.GetString((int)msg));
    }

    static public string GetString(string key)
    {
        string msg;

        try
        {
            // Any parse failure, such as a key that is not a Common_msg name, is reported and then
            // falls back to MessageData.GetEmptyOrObject on the raw key.
            msg = GetString((Common_msg)Enum.Parse(typeof(Common_msg), key));
        }
        catch (Exception e)
        {
            ExceptionDebugger.DetectUnsupportedException(e);
            msg = MessageData.GetEmptyOrObject(key);
        }

        return msg;
    }

    static public string DecodeString(string str)
    {
        // Adds ¥n as a further newline marker beyond the ones GetString replaces.
        string decodedStr = str.Replace("\\n", "\n").Replace("<BR>", "\n").Replace("<CM>", ",").Replace("¥n", "\n");
        return decodedStr;
    }

    protected override void Initialize()
    {
        CacheBaseCommonMessageDataLength();
        commonMsgData = GetMessageDataPath("Common");
        errorMsgData = GetMessageDataPath("error");
        errorCodeData = GetMessageDataPath("ErrorCode");
    }

    public MessageData GetMessageDataPath(string suffix)
    {
        Debug.Log("CURRENTLANGUAGE : " + GetLanguageSuffix());
        // Builds Message/<suffix>_<lowercased language suffix>.msg for Resources.Load, which
        // returns null when no such asset exists, so the null checks in GetString cover a missing
        // table.
        string path = "Message/" + suffix + "_" + GetLanguageSuffix().ToString().ToLower() + ".msg";
        Debug.Log("PATH : " + path);
        return (MessageData)Resources.Load(path);
    }

    static public void Apply()
    {
        Singleton<GameString>.I.Initialize();
    }

    private void CacheBaseCommonMessageDataLength()
    {
        // Loads Common itself because it runs before Initialize assigns commonMsgData.
        commonMsgData = GetMessageDataPath("Common");
        foreach (string st in commonMsgData.data)
        {
            commonMsgDataSize.Add(st.Length);
        }
    }

    public int GetBaseCommonMessageStringLength(Common_msg common_msg_key)
    {
        // Throws when the enum index is past the end of the cached lengths.
        return commonMsgDataSize[(int)common_msg_key];
    }

    public string GetLanguageSuffix()
    {
        // Passes ENGLISH as the argument whatever LanguageManager is set to.
        return MessageData.GetCurrentSuffix(MessageData.LANGUAGE.ENGLISH);
    }

    public MessageData.LANGUAGE GetLanguage()
    {
        switch (Singleton<LanguageManager>.I.currentLanguage)
        {
            case President.Language.ja:
                return MessageData.LANGUAGE.JAPAN;
            case President.Language.ch:
                return MessageData.LANGUAGE.CHINESE;
            case President.Language.kr:
                return MessageData.LANGUAGE.KOREAN;
            default:
                return MessageData.LANGUAGE.ENGLISH;
        }
    }

    public GameString.FontInfo GetFontInfomation()
    {
        // Font slots are ordered Japanese, Korean, Chinese, which differs from the case order in
        // GetLanguage; any other language uses slot 0.
        switch (Singleton<LanguageManager>.I.currentLanguage)
        {
            case President.Language.ja:
                return Fonts[0];
            case President.Language.kr:
                return Fonts[1];
            case President.Language.ch:
                return Fonts[2];
            default:
                return Fonts[0];
        }
    }
}
