namespace President
{
	/// <summary>
	/// Passed through one serialization or deserialization pass.
	/// </summary>
	public class SerializationContext
	{
		public SerializationContext()
		{
		}
	}
}
