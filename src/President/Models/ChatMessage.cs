/*
 * One chat line holding a sender reference, text and a system flag, plus a time field marked
 * TemporaryOptional.
 */
namespace President.Models
{
public class ChatMessage
{
	//--------------------------------------------------------------------------
	// fields
	//--------------------------------------------------------------------------
	[SerializableField("id")] public Users.Ref user;
	[SerializableField("message")] public string message;
	[SerializableField("system")] public bool system;
	[SerializableField("time")][TemporaryOptional] public System.DateTime time;
}

}
