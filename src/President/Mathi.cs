/*
 * Integer helpers: Floor passes an int through Mathf.Floor, and Max returns the larger argument.
 */
using UnityEngine;

namespace President
{
	public class Mathi
	{
		public static int Floor(int value)
		{
			return (int)Mathf.Floor(value);
		}
		public static int Max(int a, int b)
		{
			return (a <= b) ? b : a;
		}
	}
}
