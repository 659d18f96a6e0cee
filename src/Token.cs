/*
 * Keeps only the text after the first '=' ("key=abc" gives "abc"; no '=' leaves it whole) and
 * passes it to an Android Java class's static setToken; failures are logged, not thrown.
 */
using System;

public class Token
{
	public static void setToken(string token)
	{
		try
		{
			var index = token.IndexOf('=');
			if(index >= 0)
			{
				token = token.Substring(index + 1);
			}
			var tokenClass = new UnityEngine.AndroidJavaClass("jp.brarovik.libs.Token");
			tokenClass.CallStatic("setToken", token);
		}
		catch(Exception e)
		{
			ExceptionDebugger.DetectUnsupportedException(e);
			UnityEngine.Debug.LogError(e, null);
		}
	}
}
