/*
 * Keeps timestamps as strings of DateTime.Now tick counts (100-nanosecond units, local time) in
 * static fields shared by all callers; SetStartTime stores one in m_StartTime through GetNowTime.
 */
using UnityEngine;
using System;

public class NativeTimeManager : MonoBehaviour
{

    public static string m_FinishTime;
    public static string m_StartTime;

    // Use this for initialization
    void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public static string GetNowTime()
    {
        return System.DateTime.Now.Ticks.ToString();
    }
    public static void SetStartTime()
    {
        m_StartTime = NativeTimeManager.GetNowTime();
    }
    public static void GetFinishTime()
    {
    }
    public static void SaveNowTime()
    {
    }
	
	public static float DifferenceTime()
    {
        return 0.0f;
    }

}
