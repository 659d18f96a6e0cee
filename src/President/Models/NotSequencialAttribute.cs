/*
 * Marker attribute with no constructor arguments and no data of its own.
 */
using System;

namespace President.Models
{
	public class NotSequencialAttribute : Attribute
	{
		public NotSequencialAttribute() : base()
		{
		}
	}
}
