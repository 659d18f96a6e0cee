namespace President.Networking
{
	/// <summary>
	/// Base of the debug APIs; the requester traces their requests and responses.
	/// </summary>
	public abstract class DebugApi : Api
	{
	}
}
