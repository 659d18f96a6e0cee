/// <summary>
/// Sequential indexes from zero for move entry fields; MAX_NUM equals eight, their count.
/// </summary>
enum MOVE_INDEX 
{
	ID_INDEX,
	STARTX_INDEX,
	STARTY_INDEX,
	ENDX_INDEX,
	ENDY_INDEX,
	DELAY_INDEX,
	TIME_INDEX,
	EASETYPE_INDEX,
	MAX_NUM
	
}
