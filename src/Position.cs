/// <summary>
/// A cell of the match-3 board: column x, row y.
/// </summary>
public class Position
{
	public int x;
	public int y;

	public Position()
	{
	}

	public Position(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
