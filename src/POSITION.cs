/// <summary>
/// Positions L, R, C and ALL; MAX_NUM comes last and equals 4, their count.
/// </summary>
public enum POSITION
{
	L,
	R,
	C,
	ALL,
	MAX_NUM
}
