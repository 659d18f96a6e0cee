namespace President.Grid
{
	/// <summary>
	/// The effect of a building shown with its hp (Building.Show).
	/// </summary>
	public class HPEffect
	{
	}
}
