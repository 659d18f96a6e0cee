using System;

namespace President
{
	/// <summary>
	/// Marks a type that TrySetFilter, TryRemoveFilter and Filterable skip.
	/// </summary>
	public class DontFilterAttribute : Attribute
	{}
}
