/*
 * Holds one language's messages in a list indexed by message id. A missing id falls back to the
 * hint text in the editor and to an empty string in builds.
 */
using System.Collections.Generic;

public class MessageData : DataClassBase
{
	public enum LANGUAGE
	{
		JAPAN=0,
		ENGLISH = 1,
		KOREAN = 2,
		CHINESE = 3,
		TAIWAN = 4,
        MAX_NUM = 5
	}

    public LANGUAGE language;

 	/// <summary>
 	/// Indexed by the LANGUAGE value, so only JAPAN through TAIWAN have a suffix; MAX_NUM lies past
 	/// the end.
 	/// </summary>
 	public static string[] language_suffix = { "ja" , "en", "kr", "ch", "tw" } ;
    public static string GetCurrentSuffix(LANGUAGE lang = LANGUAGE.JAPAN) 
	{
        return language_suffix[(int)lang];
	}
    
    public List<string> data = new List<string>() ;
    public static string GetEmptyOrObject(object obj)
    {
        if(UnityEngine.Application.isEditor) return string.Format("{0}", obj);
        else return string.Empty;
    }
    public string GetString(int id, object hint = null)
    {
        if (data == null)
        {
            UnityEngine.Debug.LogWarning("data is null");
            return GetEmptyOrObject(hint);
        }

        // Ids past the end of the list log a warning and then use the hint fallback.
        if (id >= data.Count)
        {
            UnityEngine.Debug.LogWarning("out of bounds");
            return GetEmptyOrObject(hint);
        }

        return data[id];
    }
}
