/*
 * Marks action fields that are copied from a server echo onto the pending action.
 */
using System;

namespace President.Networking
{
	public class OverwriteFieldAttribute : Attribute
	{
	}
}
