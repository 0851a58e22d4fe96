/*
 * Builds a purchase list of coins, gems or extra items from the prices passed to Init, cloning a
 * template row for each price and sizing the panel to fit. Init reads the type and the list,
 * builds the rows, then asks PriceManager for prices. For coins it also polls ad availability
 * every second to toggle a free-coins button; the other types hide that button. A purchase-event
 * listener added in Start closes the dialog, and HideDialog removes it before the base hide.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class BuyDialog:DialogBase
{
  private EBuyDialogType dialogType;

  public UILocalize headerText;

  public Sprite normalLine;
  public Sprite bestValueLine;
  public Sprite mostPopularLine;
  public Sprite bestValueStar;
  public Sprite mostPopularStar;

  public RectTransform grid;

  public Transform blankItem;

  public Sprite coins;
  public Sprite gems;

  public UI2DSprite dialogBG;

  public UIButton button_free_coins;

  public override EDialogType GetDialogType()
  {
    return EDialogType.BuyDialog;
  }

  void Start()
  {
    EventAggregator.AddListener(ESlotEvent.SlotEventOnPurchaseEvent,OnPurchaseEvent);
  }

  void OnPurchaseEvent(EventMessage mes)
  {
    HideDialog();
  }

  public override void Init(Dictionary<string,object> parameters)
  {
    // parameters must hold an int under "dialogType" and a List<Price> under "list"; a missing key
    // or a wrong type throws here.
    dialogType = (EBuyDialogType)((int)parameters["dialogType"]);
    List<Price> priceList = (List<Price>)parameters["list"];

    BuildDialog(priceList);
    PriceManager.current.GetPrices();

    if(dialogType == EBuyDialogType.coins)
    {
      button_free_coins.isEnabled = false;

      AdsController.current.LoadRewardedIfNeed();
      StartCoroutine(CheckVideoRewardAvailable());
    }
    else
      button_free_coins.gameObject.SetActive(false);
  }

  void BuildDialog(List<Price> priceList)
  {
    SetHeaderText();

    var sp = dialogType == EBuyDialogType.coins ? coins : gems;

    foreach(var price in priceList)
    {
      var newItem = Instantiate(blankItem.gameObject);
      newItem.transform.SetParent(grid);
      newItem.transform.localScale = Vector3.one;

      var dialog = newItem.GetComponent<BuyLineDialog>();
      // Most popular takes priority over best value when both flags are set; a plain row gets
      // normalLine and no star.
      var bg = price.isMostPopular ?
        mostPopularLine :
        price.isBestValue ?
          bestValueLine :
          normalLine;
      var star = price.isMostPopular ?
        mostPopularStar :
        price.isBestValue ? bestValueStar : null;
      dialog.Init(price,sp,bg,star);
    }

    // Hiding the template after the loop keeps it out of view without affecting the clones already
    // made.
    blankItem.gameObject.SetActive(false);

    // Height grows by 80 per row over a base of 200, so three prices give 200 + 240 = 440.
    dialogBG.height = 200 + 80 * priceList.Count;
    scaleObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,200 + 80 * priceList.Count);
  }

  void SetHeaderText()
  {
    switch (dialogType) 
    {
      case EBuyDialogType.coins:
        headerText.key = "TEXT_HEADER_BUY_COINS";
        break;
      case EBuyDialogType.gems:
        headerText.key = "TEXT_HEADER_BUY_GEMS";
        break;
      case EBuyDialogType.extra:
        headerText.key = "BUY EXTRA";
        break;
    }

    headerText.Refresh();
  }

  public void OnCloseClick()
  {
    HideDialog();
  }

  public override bool OnBackPress()
  {
    HideDialog();
    return false;
  }

  public override void HideDialog()
  {
    EventAggregator.RemoveListener(ESlotEvent.SlotEventOnPurchaseEvent,OnPurchaseEvent);
    base.HideDialog();
  }

  IEnumerator CheckVideoRewardAvailable()
  {
    while(this.gameObject)
    {
      // The button is enabled only while a rewarded video is ready and the settings still allow
      // rewarded views.
      button_free_coins.isEnabled = (AdsController.current.VideoRewardAvailable() && Game.current.gameSettings.ad_rewardvideo_left > 0);

      yield return new WaitForSeconds(1f);
    }
  }

  public void OnFreeCoinsClick()
  {
    if(AdsController.current.VideoRewardAvailable() && Game.current.gameSettings.ad_rewardvideo_left > 0)
      EventAggregator.CallEvent(ESlotEvent.ShowAds,new MessageShowAds(EAdsType.rewardvideo_interstitial));
  }
}
