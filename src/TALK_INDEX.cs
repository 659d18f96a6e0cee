/// <summary>
/// Sequential indexes from zero for talk entry fields; MAX_NUM equals three, their count.
/// </summary>
enum TALK_INDEX 
{
	ID_INDEX,			// 0
	SPEED_INDEX,
	DELAY_INDEX,
	MAX_NUM				// 枠数
}
