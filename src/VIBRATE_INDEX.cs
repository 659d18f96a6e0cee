/// <summary>
/// Sequential indexes from zero for vibrate entry fields; MAX_NUM equals five, their count.
/// </summary>
enum VIBRATE_INDEX 
{
	ID_INDEX,			// 0
	ISVERTICAL_INDEX,
	RANGE_INDEX,
	DELAY_INDEX,
	TIME_INDEX,
	MAX_NUM				// 枠数
}
