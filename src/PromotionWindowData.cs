/// <summary>
/// The options of a ShowPromotionWindow command, as the special offer dialog reads them.
/// </summary>
public class PromotionWindowData
{
	public MessageSpecialOffer offer;

	public PromotionWindowData(JSON json)
	{
		offer = new MessageSpecialOffer(json);
	}
}
