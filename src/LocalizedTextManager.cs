/*
 * Keeps one message table per language, chooses the starting language from the device locale in
 * Initialize, and returns strings for the current language through the indexer. Setting Language
 * raises OnLanguageChanged only on a real change, and GetFontInfomation maps the language to an
 * entry of Fonts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LocalizedTextManager : Singleton<LocalizedTextManager>
{
    [SerializeField, HideInInspector]
    private MessageData.LANGUAGE m_Language;

    [SerializeField, HideInInspector]
    public MessageData[] Texts;

    [SerializeField]
    public FontInfomation[] Fonts;

    private Dictionary<MessageData.LANGUAGE, MessageData> mTexts;

    public event Action<MessageData.LANGUAGE> OnLanguageChanged;

    protected override void Initialize()
    {
        base.Initialize();

        mTexts = new Dictionary<MessageData.LANGUAGE, MessageData>();

        foreach( MessageData data in Texts)
        {
            // Dictionary.Add throws if two entries in Texts share a language, so each language may
            // appear only once.
            mTexts.Add(data.language, data);
        }

    // 端末言語を確認し、ない場合は英語に設定
        string lang = Native.GetSystemLocale();
        // Locales must match exactly; for example, "zh_HK" maps to TAIWAN, while "en_GB" falls to
        // the default English and is logged.
        switch ( lang )
        {
            case "ja_JP": this.m_Language = MessageData.LANGUAGE.JAPAN; break;
            case "en_US": this.m_Language = MessageData.LANGUAGE.ENGLISH; break;
            case "zh_CN": this.m_Language = MessageData.LANGUAGE.CHINESE; break;
            case "zh_TW": this.m_Language = MessageData.LANGUAGE.TAIWAN; break;
            case "zh_HK": this.m_Language = MessageData.LANGUAGE.TAIWAN; break;
            case "ko_KR": this.m_Language = MessageData.LANGUAGE.KOREAN; break;
            default:      this.m_Language = MessageData.LANGUAGE.ENGLISH;
                        Debug.Log("lang: " + lang);
                        break;
        }
    }

    public MessageData.LANGUAGE Language
    {
        get
        {
            return this.m_Language;
        }
        set
        {
            // Assigning the current language returns early, so listeners are not notified.
            if (this.m_Language == value) return;
            this.m_Language = value;
            if (this.OnLanguageChanged != null) 
            {
                this.OnLanguageChanged(value);
            }
        }
    }

    public string this[ Message.Common_msg id ]
    {
        get
        {
            // Throws KeyNotFoundException if Texts has no table for the current language.
            return mTexts[this.m_Language].GetString( (int)id );
        }
    }

    private void OnDestroy()
    {
        OnLanguageChanged = null;
    }

    public FontInfomation GetFontInfomation()
    {
        switch( m_Language )
        {
            // Japanese and English share Fonts[0], and Fonts needs four entries for the Taiwan
            // case.
            case MessageData.LANGUAGE.JAPAN:    return Fonts[0];
            case MessageData.LANGUAGE.ENGLISH:  return Fonts[0];
            case MessageData.LANGUAGE.KOREAN:   return Fonts[1];
            case MessageData.LANGUAGE.CHINESE:  return Fonts[2];
            case MessageData.LANGUAGE.TAIWAN:   return Fonts[3];
		}
		return Fonts[0];
    }
}
