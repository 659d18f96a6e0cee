/// <summary>
/// Sequential indexes from zero for scale entry fields; MAX_NUM equals six, their count.
/// </summary>
enum SCALE_INDEX 
{
	ID_INDEX,
	START_INDEX,
	END_INDEX,
	DELAY_INDEX,
	TIME_INDEX,
	EASETYPE_INDEX,
	MAX_NUM
	
}
