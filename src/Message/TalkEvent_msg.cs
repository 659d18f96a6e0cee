/*
 * Talk event message keys; MAX_NUM follows TALKEVENT001, so its value is 1.
 */
using President;

namespace Message
{
	public enum TalkEvent_msg
	{
		TALKEVENT001,
		MAX_NUM,
	}
}
