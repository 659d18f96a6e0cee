namespace President.Networking
{
	/// <summary>
	/// Base of the APIs whose responses carry actions; the requester warns when any other API's
	/// response does.
	/// </summary>
	public abstract class BaseAction : Api
	{
	}
}
