/// <summary>
/// Gives each preset row in items, matched by id to a symbol key of the current slot game, that
/// symbol's normal sprite at 90% of its pixel size; keys with no row are skipped, and a back press
/// hides the dialog.
/// </summary>
public class PayoutsDialog : DialogBase
{
	public System.Collections.Generic.List<PayoutsItem> items = new System.Collections.Generic.List<PayoutsItem>();

	public override EDialogType GetDialogType()
	{
		return EDialogType.PayoutsDialog;
	}

	public override void Init(System.Collections.Generic.Dictionary<string, object> parameters)
	{
		foreach (System.Collections.Generic.KeyValuePair<int, SymbolInfo> item in SlotGame.current.symbols)
		{
			PayoutsItem payoutsItem = items.Find((PayoutsItem s) => s.id == item.Key);
			if (payoutsItem != null)
			{
				payoutsItem.image.sprite2D = item.Value.normalSprite;
				// The int cast truncates, so a 201-pixel-wide sprite becomes 180, not 180.9.
				payoutsItem.image.width = (int)(item.Value.normalSprite.rect.width * 0.9f);
				payoutsItem.image.height = (int)(item.Value.normalSprite.rect.height * 0.9f);
			}
		}
	}

	public override bool OnBackPress()
	{
		HideDialog();
		return false;
	}
}
