/*
 * Displays one price row and sends its buy click to PriceManager with the row's packet name. Init
 * styles the row and fills the labels, and it points the price's OnRefresh callback at this row so
 * that later price updates rewrite the same labels.
 */
using UnityEngine;

public class BuyLineDialog:MonoBehaviour
{
  public UI2DSprite background;
  public UI2DSprite star;
  public UILabel countText;
  public UILabel bonusPercentText;
  public UILabel totalText;
  public UILabel costText;
  public UI2DSprite icon;

  private Price price;

  public void Init(Price price,Sprite iconSprite,Sprite bg,Sprite starSprite)
  {
    price.OnRefresh = OnRefresh;

    this.price = price;
    
    // Highlighted rows get the wider background and the star; plain rows destroy the star object.
    if(price.isBestValue || price.isMostPopular)
    {
      background.width = 830;
      background.sprite2D = bg;
      star.sprite2D = starSprite;
    }
    else
      Destroy(star.gameObject);
    
    icon.sprite2D = iconSprite;

    // The base count appears only when there is a bonus; otherwise the total alone shows the
    // amount.
    countText.text = price.bonusPercent == 0 ? string.Empty : string.Format("{0:### ### ### ###}",price.currencyCount);

    bonusPercentText.text = price.bonusPercent == 0 ? string.Empty : "+"+price.bonusPercent+"%";

    totalText.text = string.Format("{0:### ### ### ###}",price.currencyTotal);

    costText.text = string.Format("${0:0.##}",price.currencyCost);

  }

  void OnRefresh()
  {
    countText.text = price.bonusPercent == 0 ? string.Empty : string.Format("{0:### ### ### ###}",price.currencyCount);

    bonusPercentText.text = price.bonusPercent == 0 ? string.Empty : "+"+price.bonusPercent+"%";

    totalText.text = string.Format("{0:### ### ### ###}",price.currencyTotal);

    costText.text = string.Format("${0:0.##}",price.currencyCost);
  }

  public void OnBuyClick()
  {
    PriceManager.Buy(price.packetName);
  }
}
