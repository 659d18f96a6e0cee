/*
 * Reveals a TextMesh's text one character at a time. LoadMessage strips angle-bracket tags, clears
 * the mesh and tweens a character count from 0 to the length. UpdateHandler then shows that many
 * characters while IsSpeech is true.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;


[RequireComponent (typeof(TextMesh))]
public class TextSpeech : MonoBehaviour {

	public string __text;
	public float Delay=0;

	public bool IsSpeech=false;

	public float CharPerSec=0.1f;

	void Start () {
		LoadMessage ();	
	}

	public void UpdateHandler(float value){
		string str=string.Empty;
		// The check keeps Substring from reading past the end of the text.
		if(__text.Length>=(int)value){
			str=__text.Substring(0,(int)value);
		}

		if(IsSpeech==true){
			TextMeshUtility.SetText(GetComponent<TextMesh>(),str,string.Empty);
		}else{
			// If SkipSpeech was called early, the next update stops the tween and shows the whole
			// text at once.
			iTween.StopByName("speech");
			TextMeshUtility.SetText(GetComponent<TextMesh>(),__text,string.Empty);
		}

	}

	String StripTagsRegex(string source) 
	{
		return Regex.Replace(source, @"<.*?>", string.Empty);
	}

	public void LoadMessage(){
		IsSpeech=true;

		string str = GetComponent<TextMesh>().text;

		TextMeshUtility.SetText(GetComponent<TextMesh>(),string.Empty,string.Empty);
		
		string strip=StripTagsRegex(str);

		int len = strip.Length;

		// With 20 characters and a CharPerSec of 0.1, the reveal lasts 2 seconds.
		iTween.ValueTo (gameObject, iTween.Hash ("name","speech","from", 0, "to", len, "time",len*CharPerSec,"delay",Delay ,"onupdate","UpdateHandler","oncomplete","SkipSpeech","oncompletetarget",gameObject));

		__text=strip;
	}
	public void SkipSpeech(){
		IsSpeech=false;	
	}
}
