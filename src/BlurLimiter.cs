using UnityEngine;
using System;
using President;
using President.Views;
using President.Models;
using President.UI;

public class BlurLimiter : MonoBehaviour
{
	private Blur m_blur;
	protected void Awake()
	{
		m_blur = this.GetComponent<Blur>();
	}
	
	/// <summary>
	/// Update is called every frame, if the MonoBehaviour is enabled.
	/// </summary>
	protected void Update()
	{
		// Only acts while a Blur exists and is enabled; it never turns blur back on.
		if (m_blur == null || !m_blur.enabled)
			return;
		//	ブラーをつけない
		if (SystemInfo.deviceModel.Contains("SHARP SHL22") ||
			SystemInfo.deviceModel.Contains("SHARP SH-04E") ||
			SystemInfo.deviceModel.Contains("Sony SOL22") ||
			SystemInfo.deviceModel.Contains("Sony SO-02E"))
		{
			m_blur.enabled = false;
			return;
		}
	}
}
