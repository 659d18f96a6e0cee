/*
 * String helpers that truncate, strip angle-bracket tags, fill a plural marker and take the first
 * space-separated word.
 */
using System.Text.RegularExpressions;
using System;
using UnityEngine;

public static class StringExtensions
{
	public static string Truncate(this string value, int maxLength)
	{
		// Null and empty strings are returned unchanged, so Substring is never reached with them.
		if (string.IsNullOrEmpty(value)) return value;
		return value.Substring(0, Math.Min(value.Length, maxLength));
	}

    public static string StripTagsRegex(this string source)
    {
        return Regex.Replace(source, "<.*?>", string.Empty);
    }

    public static string AddPlural(this string source, int value, string suffix = "")
    {
        // Example: "item[s]".AddPlural(2) gives "items" and AddPlural(1) gives "item". A suffix of
        // "2" targets the marker "[s2]" instead.
        return source.Replace("[s" + suffix + "]", value == 1 ? string.Empty : "s");
    }

    public static string GetFirstWord(this string source)
    {
        string[] words = source.Split(' ');

        // Split always returns at least one element, so an empty source yields an empty string
        // through words[0].
        if (words.Length == 0)
            return string.Empty;
        else
            return words[0];
    }
}
