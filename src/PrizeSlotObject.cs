/*
 * A prize slot that catches a falling coin in its trigger. It stops the coin, stores it in the
 * static currentCoin and announces itself through OnPrizeSelect, while SetPrize fills in its label
 * and hat picture.
 */
using System;
using UnityEngine;

public class PrizeSlotObject : MonoBehaviour
{
    private UI2DSprite hatImage;
    public UILabel text;
    public static CoinObject currentCoin;
    public static Action<PrizeSlotObject> OnPrizeSelect;
    public int winCoin;

    private void Awake()
    {
        hatImage = GetComponentInChildren<UI2DSprite>();
        if (text == null)
        {
         text = GetComponentInChildren<UILabel>();   
        }
        if (hatImage != null)
        {
            hatImage.enabled = false;
        }
    }

    public void SetPrize(int count,int stage)
    {   
        winCoin = count;
         // Stage 3 with zero coins shows the hat and no text. Stage 1 or lower shows the bare
         // number, and higher stages prefix it with x, so 5 at stage 2 becomes x5.
         text.text = stage == 3 && count == 0 ? string.Empty : (stage <= 1 ? string.Empty : "x") + winCoin;
        hatImage.enabled = stage == 3 && count == 0;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        CoinObject coin = other.GetComponent<CoinObject>();
        if (coin != null)
        {
            currentCoin = coin;
            coin.Stop();
            if (OnPrizeSelect != null)
            {
                OnPrizeSelect(this);
            }
        }
    }

    public void ShowPrize()
    {
        TweenAlpha.Begin(currentCoin.gameObject, 1f, 0f);
    }
}
