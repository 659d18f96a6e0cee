using System;

/// <summary>
/// The failure of a Contract.Weak check, wrapping what the checked action threw.
/// </summary>
public class WeakException : Exception
{
	public WeakException(Exception inner) : base(inner.Message, inner)
	{
	}
}
