/*
 * Serializable record pairing a language with its font and line spacing.
 */
using System;
using UnityEngine;

[Serializable]
public class FontInfomation
{
	public	MessageData.LANGUAGE	Language;
	public	Font					FontFile;
	public	float					LineSpace;
}
