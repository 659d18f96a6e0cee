namespace President.Grid
{
	/// <summary>
	/// A grid point written as "x,y".
	/// </summary>
	public class Coord
	{
		public readonly int x;
		public readonly int y;

		public Coord(string text)
		{
			var parts = text.Split(',');
			x = int.Parse(parts[0]);
			y = int.Parse(parts[1]);
		}
	}
}
