/// <summary>
/// A daily wheel prize: how much of which currency.
/// </summary>
public class WheelPrize
{
	public int count;
	public ECurrencyType prizeType;
}
