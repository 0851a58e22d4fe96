/*
 * Runs a six-box pick bonus game. Init builds a BoxPrize for each box from the "awards" JSON and
 * starts a rotating glow. Picking a box stops the glow, locks every box and runs ShowPrizes, which
 * reveals the chosen prize, then the others, then opens the collect panel. OnCollectClick posts
 * the choice to the server once. The reply updates the player and slot state, resumes the event
 * queue, may start free spins and hides the dialog, whose CloseDialog raises the
 * bonus-game-finished event.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class DialogBoxGame : DialogBase
{
	public override EDialogType GetDialogType ()
	{
		return EDialogType.BonusGameBoxes;
	}

    /// <summary>
    /// Read from the "game" field in Init and sent back to the server in the collect request.
    /// </summary>
    private string gameName = string.Empty;
    public List<GameObject> boxes = new List<GameObject>();
    public List<UI2DSprite> glows = new List<UI2DSprite>();
    /// <summary>
    /// Cleared by OnBoxSelect to end the GlowBoxes loop.
    /// </summary>
    private bool glow = true;

    public override void Init(System.Collections.Generic.Dictionary<string, object> parameters)
    {
        collectDialog.SetActive(false);
        JSON json = (JSON)parameters["json"];
        gameName = json.ToString("game");
        JSON awardsJson = json.ToJSON("awards");
        // Award keys are the strings "1" to "6", mapped to boxes[0] to boxes[5], so at least six
        // boxes are expected; a key missing from the JSON leaves that box with no entry in prizes.
        for (int i = 1; i <= 6; ++i)
        {
            if (awardsJson.fields.ContainsKey( i.ToString() ))
                prizes.Add(boxes[i-1], new BoxPrize(i, awardsJson.ToJSON( i.ToString() )));
        }

        // prizeContent is only a template that ShowSinglePrize clones, so the original stays
        // hidden.
        prizeContent.gameObject.SetActive(false);

        // The coroutine is started by its name string, so renaming GlowBoxes would break this
        // call.
        StartCoroutine("GlowBoxes");

        Game.current.googleAnalytics.LogEvent("Google Analytics", "MiniGames", "Box Game", 0);
    }

    /// <summary>
    /// Lights one glow at a time, moving on every 0.2 s and wrapping around; with three glows the
    /// order is 0, 1, 2, 0 and so on. Once glow is false, the loop ends after its current wait and
    /// every glow is switched off.
    /// </summary>
    private IEnumerator GlowBoxes()
    {
        int cnt = 0;
        
        while (gameObject && glow)
        {
            for (int i = 0; i < glows.Count; ++i)
            {
                glows[i].enabled = (i == cnt);
            }
            yield return new WaitForSeconds(0.2f);
            ++cnt;
            if (cnt >= glows.Count)
                cnt = 0;
        }

        for (int i = 0; i < glows.Count; ++i)
        {
            glows[i].enabled = false;
        }

        yield return 0;
    }

    public override bool OnBackPress()
    {
        return false;
    }

    private GameObject selectedPrize;

    public Dictionary<GameObject, BoxPrize> prizes = new Dictionary<GameObject, BoxPrize>();

    public Sprite spriteCoin;
    public Sprite spriteGem;
    public Sprite spriteBonus;
    public Sprite spriteWild;
    public Sprite spriteScatter;
    public Sprite spriteFreeSpins;

    [Space(10)]
    public Transform prizeContent;
    private BoxPrize selectedBoxPrize;

    public GameObject openBoxAnimation;

    [Space(10)]
    public AudioClip soundBoxSelect;
    public AudioClip soundOtherBoxes;

    public void OnBoxSelect(GameObject sender)
    {
        // стопим моргание
        glow = false;

        // блокируем выбор
        for (int i = 0; i < boxes.Count; ++i)
        {
            boxes[i].GetComponent<UIButton>().isEnabled = false;
        }
        selectedPrize = sender;
        // Kept so WaitAndCloseDialog can check whether the picked prize was free spins.
        selectedBoxPrize = prizes[sender];
        StartCoroutine(ShowPrizes());
    }

    private IEnumerator WaitAndAnimate(GameObject parent)
    {
        yield return new WaitForSeconds(1);

        GameObject prize_go = Instantiate(openBoxAnimation);
        prize_go.transform.parent = parent.transform;
        prize_go.transform.localPosition = new Vector3(0, 80 ,0);
        prize_go.transform.localEulerAngles = new Vector3(-88, 179, 179);
        prize_go.transform.localScale = Vector3.one;

        Destroy(prize_go, 3);

    }

    /// <summary>
    /// Timeline after a pick: at 0.5 s the chosen box opens, 2 s later every other box opens, and 3
    /// s after that the collect panel appears, about 5.5 s in all.
    /// </summary>
    private IEnumerator ShowPrizes()
    {
        yield return new WaitForSeconds(0.5f);

        GameSound.PlayFX(soundBoxSelect, false, true);
        
        ShowSinglePrize(true, selectedPrize);

        yield return new WaitForSeconds(2);

        GameSound.PlayFX(soundOtherBoxes, false, true);
        
        foreach (GameObject trans in boxes)
        {
            if (trans != selectedPrize)
            {
                ShowSinglePrize(false, trans);
            }

        }

        yield return new WaitForSeconds(3);

        // открываем окно взятия подарка
        collectDialog.SetActive(true);

        // записываем данные
        BoxPrize prize = prizes[selectedPrize];
        winLebel.text = prize.count.ToString();
        // The collect panel has an icon only for coin, gem, wild and scatter; a bonus or
        // free-spins prize shows just the number.
        winSpriteCoin.gameObject.SetActive(prize.currencyType == ECurrencyType.coin);
        winSpriteGem.gameObject.SetActive(prize.currencyType == ECurrencyType.gem);
        winSpriteWild.gameObject.SetActive(prize.currencyType == ECurrencyType.wild);
        winSpriteScatter.gameObject.SetActive(prize.currencyType == ECurrencyType.scatter);

        collectDialog.GetComponent<InGameDialog>().Show();

    }

    /// <summary>
    /// Plays the box's opening animation and parents a clone of the prize template to the box, with
    /// the icon for the currency and the amount. The clone starts at zero scale and grows over 0.5
    /// s, to 1.4 for the chosen box or 1 for the others. The chosen box's amount is drawn in green
    /// at size 50.
    /// </summary>
    private void ShowSinglePrize( bool isSelected, GameObject trans)
    {
        BoxPrize prize = prizes[trans];
        SpriteAnimationAtlas animScript = trans.GetComponentInChildren<SpriteAnimationAtlas>();
        animScript.PlayAnimation();
        Transform tapPrizeContent = Instantiate(prizeContent);
        tapPrizeContent.gameObject.SetActive(true);
        UI2DSprite prizeTypeSprite = tapPrizeContent.GetComponentInChildren<UI2DSprite>();
        UILabel prizeCountLabel = tapPrizeContent.GetComponentInChildren<UILabel>();
        tapPrizeContent.SetParent(trans.transform);
        tapPrizeContent.localPosition = Vector2.zero;
        tapPrizeContent.localScale = Vector2.zero;

        switch (prize.currencyType)
        {
            case ECurrencyType.coin:
                prizeTypeSprite.sprite2D = spriteCoin;
                break;
            case ECurrencyType.gem:
                prizeTypeSprite.sprite2D = spriteGem;
                break;
            case ECurrencyType.bonus:
                prizeTypeSprite.sprite2D = spriteBonus;
                break;
            case ECurrencyType.wild:
                prizeTypeSprite.sprite2D = spriteWild;
                break;
            case ECurrencyType.scatter:
                prizeTypeSprite.sprite2D = spriteScatter;
                break;
            case ECurrencyType.free_spins:
                prizeTypeSprite.sprite2D = spriteFreeSpins;
                break;
        }

        // Sizes the sprite widget to the image just assigned, because the icons differ in size.
        prizeTypeSprite.MakePixelPerfect();
        prizeCountLabel.text = prize.count.ToString();

        if (isSelected)
        {
            prizeCountLabel.color = new Color32(100, 255, 0, 255);
            prizeCountLabel.fontSize = 50;
        }

        TweenScale.Begin(tapPrizeContent.gameObject, 0.5f, Vector2.one * (isSelected? 1.4f : 1));
    }

    public override void CloseDialog()
    {
        // Raised before the base destroys the object, and it runs on both the success and the
        // failure path, since both end in HideDialog.
        EventAggregator.CallEvent(ESlotEvent.SlotEventFinishBonusGame, null);

        base.CloseDialog();

    }


    [Space(10)]
    public GameObject collectDialog;
    public UILabel winLebel;
    public UI2DSprite winSpriteCoin;
    public UI2DSprite winSpriteGem;
    public UI2DSprite winSpriteWild;
    public UI2DSprite winSpriteScatter;

    /// <summary>
    /// Set on the first tap and never reset, so each dialog sends at most one request.
    /// </summary>
    bool collected = false;

    public void OnCollectClick()
    {
        // Guards against a second request from double taps.
        if (collected)
            return;

        collected = true;

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("game", gameName);
        // The choice sent is the box's award number, 1 to 6, not its index in boxes.
        parameters.Add("choice", prizes[selectedPrize].id);
        parameters.Add("game_id", Game.current.currentGame.game_id);

        GameServer.current.Request("games/bonus_choice", "POST", parameters, OnChois);

    }

    /// <summary>
    /// On failure the dialog hides without updating the player or slot state and without resuming
    /// the queue here.
    /// </summary>
    private void OnChois(RequestData req)
    {
        if (req.isSuccess)
        {
            JSON json = req.Result;
            StartCoroutine(WaitAndCloseDialog(json));
        }
        else
        {
            HideDialog();
        }
    }

    /// <summary>
    /// Hides the collect panel and waits 1 s. It then applies the "player" and "state" blocks when
    /// they are present and resumes the slot event queue. If the picked prize was free spins, it
    /// starts that many free spins before hiding.
    /// </summary>
    private IEnumerator WaitAndCloseDialog(JSON jsonData)
    {
        collectDialog.GetComponent<InGameDialog>().Hide();
        yield return new WaitForSeconds(1);

        if (jsonData.fields.ContainsKey("player"))
        {
            Player.UpdatePlayer(jsonData.ToJSON("player"));
        }

        if (jsonData.fields.ContainsKey("state"))
        {
            SlotGame.current.ParseGameState(jsonData.ToJSON("state"));
            SlotGame.current.ApplyGameState();
        }

        EventAggregator.CallEvent(ESlotEvent.QueueEventResume, null);

        if (selectedBoxPrize != null && selectedBoxPrize.currencyType == ECurrencyType.free_spins)
        {
            MessageStartFreeSpins msfs = new MessageStartFreeSpins(selectedBoxPrize.count);
            EventAggregator.CallEvent(ESlotEvent.SlotEventStartFreeSpins, msfs);
        }

        HideDialog();
    }

   
}

/// <summary>
/// Only the last matching key counts. Keys are checked in the order money1, money2, bonus, wild,
/// scatter, free_spins, and each match overwrites the one before. For example,
/// {"money1":100,"wild":2} gives wild with a count of 2. With no known key, count stays 0 and
/// currencyType keeps the enum's zero value.
/// </summary>
public class BoxPrize
{
    public int id;
    public int count;
    public ECurrencyType currencyType;

    public BoxPrize(int id, JSON json)
    {
        this.id = id;

        if (json.fields.ContainsKey("money1"))
        {
            currencyType = ECurrencyType.coin;
            count = json.ToInt("money1");
        }

        if (json.fields.ContainsKey("money2"))
        {
            currencyType = ECurrencyType.gem;
            count = json.ToInt("money2");
        }

        if (json.fields.ContainsKey("bonus"))
        {
            currencyType = ECurrencyType.bonus;
            count = json.ToInt("bonus");
        }

        if (json.fields.ContainsKey("wild"))
        {
            currencyType = ECurrencyType.wild;
            count = json.ToInt("wild");
        }

        if (json.fields.ContainsKey("scatter"))
        {
            currencyType = ECurrencyType.scatter;
            count = json.ToInt("scatter");
        }

        if (json.fields.ContainsKey("free_spins"))
        {
            currencyType = ECurrencyType.free_spins;
            count = json.ToInt("free_spins");
        }
    }
}
