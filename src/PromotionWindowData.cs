/// <summary>
/// The options of a ShowPromotionWindow command.
/// </summary>
public class PromotionWindowData
{
	public JSON options;

	public PromotionWindowData(JSON json)
	{
		options = json.ToJSON("options");
	}
}
