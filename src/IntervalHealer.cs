/*
 * Raises a counter by one per Interval/Amount seconds until it reaches Max, reading and writing it
 * through GetCount and SetCount. The last refill time is static, so all instances share it, and it
 * is stored as a string in PlayerPrefs so elapsed time carries across sessions.
 */
using UnityEngine;
using System;

public class IntervalHealer : MonoBehaviour
{
	[SerializeField]
	private float Interval = 60;
	[SerializeField]
	private float Amount = 1;
	[SerializeField]
	private int Max = 5;
	[SerializeField]
	private int Current;

	private static DateTime lastUpdatedDate;
	private static bool isCountUpdated;

	public Func<int> GetCount;
	public Action<int> SetCount;
	public double TotalMilliseconds;

	private double healSpanMillSec = 60000;

	private static bool isUpdateEnable = true;

	public static string GetIntervalHealDate()
	{
		return PlayerPrefs.GetString ("IntervalHealDate");
	}

	public static void SetIntervalHealDate(string date)
	{
		PlayerPrefs.SetString ("IntervalHealDate", date);
	}

	/// <summary>
	/// With no stored date the clock starts now and is saved at once.
	/// </summary>
	private void Awake()
	{
		string dateStr = GetIntervalHealDate();
		if (dateStr != null && dateStr != string.Empty)
		{
			lastUpdatedDate = DateTime.Parse(dateStr);
		}
		else
		{
			lastUpdatedDate = GetDateTime();
			SetIntervalHealDate(lastUpdatedDate.ToString());
			PlayerPrefs.Save();
		}
	}

	protected virtual DateTime GetDateTime()
	{
		return DateTime.Now;
	}

	protected virtual DateTime GetCurrentTime()
	{
		return DateTime.Now;
	}

	private void Start()
	{
		// e.g. Interval 60 and Amount 1 give 60000 ms per point.
		healSpanMillSec = Interval / Amount * 1000;
	}

	private void Update()
	{
		Current = GetCount.Invoke();
		if (Current >= Max)
		{
			isUpdateEnable = false;
		}
		else
		{
			isUpdateEnable = true;
			DateTime now = GetCurrentTime();
			TimeSpan span = now - lastUpdatedDate;

			TotalMilliseconds = span.TotalMilliseconds;

			// e.g. 150000 ms elapsed over a 60000 ms span adds 2, capped at Max; the baseline then
			// moves to now, not to the last whole span.
			var val = (int)(span.TotalMilliseconds / healSpanMillSec);
			if (val > 0)
			{
				var newVal = Current + val;

				if (Current < Max)
				{
					if (newVal > Max)
					{
						Current = Max;
						SetCount.Invoke(Current);
					}
					else
					{
						Current = newVal;
						SetCount.Invoke(Current);
					}
					// Saved to PlayerPrefs without calling Save.
					SetIntervalHealDate(now.ToString());
					lastUpdatedDate = now;
					SetCountUpdated(true);
				}
			}
		}
	}

	public string GetTimeRemaining(int lack)
	{
		if (!isUpdateEnable)
			return "--:--";
		
		TimeSpan span = DateTime.Now - lastUpdatedDate;

		// Seconds until lack more points: with a 60000 ms span, lack 2 and 45000 ms elapsed this
		// gives 75, shown as 01:15.
		int secondTime = (int)((healSpanMillSec * lack - span.TotalMilliseconds) / 1000);
		if (secondTime < 0)
			return "--:--";

		int minute = secondTime / 60;
		int second = secondTime % 60;
		string ret = string.Format("{0:D2}", minute) + ":" + string.Format("{0:D2}", second);

		return ret;
	}

	public static bool IsCountUpdated()
	{
		return isCountUpdated;
	}

	public static void SetCountUpdated(bool flag)
	{
		isCountUpdated = flag;
	}

	public static bool IsEnable()
	{
		return isUpdateEnable;
	}

	public static void RebaseRecordTime()
	{
		DateTime now = DateTime.Now;
		SetIntervalHealDate(now.ToString());
		lastUpdatedDate = now;
		PlayerPrefs.Save();
		SetCountUpdated(true);
	}
}
