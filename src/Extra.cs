/*
 * Collects unrelated helpers: a base class whose instances convert to bool by a null check, time,
 * date and ordinal-suffix formatting, and a PlayerPrefs store for binary-serialized objects.
 * FormatTimeSpan reads the current language from the LanguageManager singleton, so that instance
 * must exist before it is called.
 */
using UnityEngine;
using System.IO;
using System;
using System.Globalization;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
 
#region "Nullable"
 
public class Nullable
{
    /// <summary>
    /// Lets a subclass instance stand in a condition; it is true exactly when the reference is not
    /// null.
    /// </summary>
    public static implicit operator bool(Nullable o)
    {
        return o != null;
    }
}
 
#endregion

public class LanguageHelper
{
    /// <summary>
    /// Formats an amount of time like HH:mm:ss
    /// </summary>
    /// <param name="span"></param>
    public static string FormatTimeSpanSimple(TimeSpan span)
    {
        string result = string.Empty;

        // Hours come from TotalHours, so days fold into them: 26 h 5 min 3 s gives "26:05:03".
        // Minutes appear whenever hours do, even at zero; 90 s gives "01:30" and 45 s gives "45".
        if (Math.Floor(span.TotalHours) > 0)
            result = Math.Floor(span.TotalHours).ToString(CultureInfo.InvariantCulture) + ":";

        if (span.Minutes > 0 || Math.Floor(span.TotalHours) > 0)
            result += span.Minutes.ToString("D2") + ":";

        result += span.Seconds.ToString("D2");

        return result;
    }

    /// <summary>
    /// Formats an amount of time
    /// </summary>
    /// <param name="span"></param>
    public static string FormatTimeSpan(TimeSpan span, int maxParts = 3)
    {
        // count tracks the units written. Days and hours are always written when nonzero, but
        // minutes and seconds only while count is below maxParts, so 1 d 2 h 3 min 4 s with the
        // default 3 gives "1d 2h 3m " with a trailing space.
        var sb = new StringBuilder();
        var count = 0;

        if (span.Days > 0)
        {
            if (Singleton<President.LanguageManager>.Instance.currentLanguage == President.Language.ja)
            {
                sb.AppendFormat("{0}日 ", span.Days);
            }
            else
            {
                sb.AppendFormat("{0}d ", span.Days);
            }

            count++;
        }

        if (span.Hours > 0)
        {
            if (Singleton<President.LanguageManager>.Instance.currentLanguage == President.Language.ja)
            {
                sb.AppendFormat("{0}時間 ", span.Hours);
            }
            else
            {
                sb.AppendFormat("{0}h ", span.Hours);
            }

            count++;
        }

        if (span.Minutes > 0 && count < maxParts)
        {
            if (Singleton<President.LanguageManager>.Instance.currentLanguage == President.Language.ja)
            {
                sb.AppendFormat("{0}分 ", span.Minutes);
            }
            else
            {
                sb.AppendFormat("{0}m ", span.Minutes);
            }

            count++;
        }

        if (span.Seconds > 0 && count < maxParts)
        {
            if (Singleton<President.LanguageManager>.Instance.currentLanguage == President.Language.ja)
            {
                sb.AppendFormat("{0}秒 ", span.Seconds);
            }
            else
            {
                sb.AppendFormat("{0}s ", span.Seconds);
            }

            count++;
        }
				
		// A zero or sub-second span writes no part, so an explicit zero seconds is returned
		// instead.
		if(count == 0){
            if (Singleton<President.LanguageManager>.Instance.currentLanguage == President.Language.ja)
            {
                sb.AppendFormat("0秒 ");
            }
            else
            {
                sb.AppendFormat("0s ");
            }
		}
			
        return sb.ToString();
    }

    public static string FormatDateTime(DateTime date)
    {
        // ToLocalTime treats an Unspecified kind as UTC; "/" and ":" in the format take the
        // current culture's separators.
        return date.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss");
	}

    public static string FormatDateTimeSort(DateTime date)
    {
        // Month and day without leading zeros, joined by a dot.
        return date.ToLocalTime().ToString("M.d");
    }

    public static string GetNumberSuffix(int num)
    {
        // Only 1 to 3 and numbers from 21 up look at the last digit, so 11, 12 and 13 get "th"
        // while 22 gets "nd".
        if (num == 1) return "st";
        if (num == 2) return "nd";
        if (num == 3) return "rd";
        if (num >= 21) {
            if (num%10==1) return "st";
            if (num%10==2) return "nd";
            if (num%10==3) return "rd";
        }
        return "th";
    }
}

public static class SerializeHelper
{
    public static void Serialize<T>(string prefKey, T serializableObject)
    {
        // PlayerPrefs stores only strings, so the BinaryFormatter bytes are kept as Base64; T must
        // be serializable for BinaryFormatter.
        MemoryStream memoryStream = new MemoryStream();
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        binaryFormatter.Serialize(memoryStream, serializableObject);

        string dataString = Convert.ToBase64String(memoryStream.ToArray());
        PlayerPrefs.SetString(prefKey, dataString);
    }
	
    public static T Deserialize<T>(string prefKey)
    {
        // A missing key returns default(T), null for reference types, instead of failing.
        if (PlayerPrefs.HasKey(prefKey) == false)
            return default(T);

        BinaryFormatter binaryFormatter = new BinaryFormatter();

        string dataString = PlayerPrefs.GetString(prefKey);

        MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(dataString));

        return (T)binaryFormatter.Deserialize(memoryStream);
    }
}
