/// <summary>
/// The NGUI widget that draws the map line up to a segment.
/// </summary>
public class UIBezierLine : UIWidget
{
	public BezierLine line = new BezierLine();

	public void FillLine(int upToSegment)
	{
	}

	public void FillSubSegment(BezierLine line, BezierSegment seg, int step)
	{
	}
}
