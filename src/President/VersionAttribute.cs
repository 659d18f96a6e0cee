/*
 * Attribute carrying one integer, such as the 105 on the help actions.
 */
using System;

namespace President
{
	public class VersionAttribute : System.Attribute
	{
		public int number;
		public VersionAttribute(int version) { number = version; }
	}
}
