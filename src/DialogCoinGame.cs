/*
 * Runs a three-round coin bonus game on a view that replaces the current screen root. Round 1
 * fills ten slots with amounts taken from the "coins_bonus" total, round 2 with multipliers and
 * round 3 with risk multipliers. Each round start resets the coins and unlocks them after 1 s. A
 * coin click locks every coin, and the first slot selection updates the running win and moves to
 * the next round. After round 3 the player collects, or after a loss may pay money2 to replay
 * round 3 from the round-2 total. Collecting posts every pick once, then applies the server's data
 * and closes.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class DialogCoinGame : DialogBase
{
	public override EDialogType GetDialogType ()
	{
		return EDialogType.BonusGameCoin;
	}

    public UILabel textRound;
    public UILabel textWinCount;

    public int winSum
    {
        get { return m_winSum; }
        // Setting the value tweens the label from the old total to the new one over 1 s, then
        // stores the new total.
        set { TweenValue.BeginLabel(textWinCount, 1.0f, m_winSum, value, "{0:0}"); m_winSum = value; }
    }
    private int m_winSum = 0;
    /// <summary>
    /// Set in Awake, so it points to the most recently created instance.
    /// </summary>
    public static DialogCoinGame current;

    [Space(10)]
    public List<CoinObject> coins;
    public List<PrizeSlotObject> slots;
   
    public int coinsBonusSum = 0;

    [Space(10)]
    public GameObject startDialog;
    public GameObject riskDialog;
    public GameObject looseDialog;
    public GameObject collectDialog;
    [Space(10)]
    public UILabel bigRoundText;

    [Space(10)]
    public AudioClip round1;
    public AudioClip round2;
    public AudioClip round3;
    public AudioClip loose;
    public AudioClip win;
    public AudioClip onSelect;
    public AudioClip onCollisions;

    [Space(10)]
    public UILabel winLabel;
    public UILabel looseLabel;

    public UIButton againButton;
    public UILabel againCostLabel;

    [Space(10)]
	public Sprite coin_normal;
	public Sprite coin_hole;

    [Space(10)]
    public UILabel now_win;

    /// <summary>
    /// Total after round 2, restored when the player pays to replay round 3.
    /// </summary>
    private int m_winSum2Stage = 0;

	public GameObject scull_loose_animation;

    private bool use_repeate = false;

    private bool prize_selected = false;

    /// <summary>
    /// Indexes of the selected slots, in order, sent to the server as the choice; each paid replay
    /// of round 3 adds one more entry.
    /// </summary>
    public List<int> selectionInGame = new List<int>();

    /// <summary>
    /// Sum of money2 spent on replays, sent as price_money2 and logged to analytics.
    /// </summary>
    private int money2sum = 0;

    bool collected = false;

    void Awake()
    {
        current = this;
        // These are static events shared by every coin and slot, so OnDestroy removes the same
        // handlers.
        CoinObject.OnCoinClick += OnCoinClick;
        CoinObject.onSelect += OnCoinSelect;
        CoinObject.onCollision += OnCoinCollisions;
        PrizeSlotObject.OnPrizeSelect += OnPrizeSelect;
    }

    protected override void OnDestroy()
    {
        CoinObject.OnCoinClick -= OnCoinClick;
        CoinObject.onSelect -= OnCoinSelect;
        CoinObject.onCollision -= OnCoinCollisions;
        PrizeSlotObject.OnPrizeSelect -= OnPrizeSelect;

        // Because the queue is resumed here, it resumes on every path that destroys the dialog.
        EventAggregator.CallEvent(ESlotEvent.QueueEventResume, null);

        base.OnDestroy();
    }

    Dictionary<int, int[]> stageCoeffs = new Dictionary<int, int[]>();
    int currentStage = 1;
    /// <summary>
    /// Price in money2 of one round-3 replay.
    /// </summary>
    private int costForPlayAgain = 5;

	/// <summary>
	/// Marks the clicked coin with the hole sprite and locks every coin; they stay locked until the
	/// next round start unlocks them.
	/// </summary>
	void OnCoinClick(GameObject sender)
	{
		sender.GetComponent<UI2DSprite> ().sprite2D = coin_hole;
		foreach(CoinObject coin in coins)
		{
			coin.interactable = false;
		}
	}

    void OnCoinSelect()
    {
        GameSound.PlayFX(onSelect, false, true);
    }

    void OnCoinCollisions()
    {
        GameSound.PlayFX(onCollisions, false ,true);
    }

	void OnPrizeSelect (PrizeSlotObject sender)
	{
        // Only the first slot selection in a round counts; ResetCoins clears this flag at each
        // round start.
        if (prize_selected)
            return;

        prize_selected = true;

		sender.ShowPrize ();

        // Example with coins_bonus 1000: a round-1 slot worth 250 makes winSum 250. A round-2
        // multiplier of 3 makes it 750, which is saved for replays. A round-3 multiplier of 2 then
        // makes 1500 and wins, while 0 makes 0 and loses.
        switch (currentStage)
        {
            case 1:
                {
                    winSum += sender.winCoin;
                    currentStage = 2;

                    selectionInGame.Add(slots.IndexOf(sender));

                    StartCoroutine(StartStage2());

                    // The big round-2 title shows at 2.5 s, after StartStage2's 2 s wait has
                    // refilled the slots.
                    StartCoroutine(WaitAndShowRoundText(2, 2.5f));

                    GameSound.PlayFX(win, false, true);

                } break;
            case 2:
                {
                    winSum *= sender.winCoin;
                    m_winSum2Stage = winSum;
                    currentStage = 3;

                    selectionInGame.Add(slots.IndexOf(sender));

                    // Round 3 opens with the risk dialog showing the current win; its big title
                    // waits for OnRiskClick.
                    StartCoroutine(StartStage3());

                    GameSound.PlayFX(win, false, true);
                    
                }break;
            case 3:
                {
                    winSum *= sender.winCoin;
                    // The stage stays 3, so the pick made in a replay is handled by this same
                    // case.
                    currentStage = 3;

                    selectionInGame.Add(slots.IndexOf(sender));

                    if (sender.winCoin > 0)
                    {
                        // Any multiplier above zero wins; zero or less loses.
                        OnWin();
                        GameSound.PlayFX(win, false, true);
                    }
                    else
                    {
                        OnLoose();
                        GameSound.PlayFX(loose, false, true);
                    }
                }break;

        }
	}

    public override void Init(System.Collections.Generic.Dictionary<string, object> parameters)
    {
        JSON json = (JSON)parameters["json"];

        coinsBonusSum = json.ToInt("coins_bonus");

        // Each array must hold at least ten values, one per slot.
        stageCoeffs.Add(1, json.ToArray<int>("stage1"));
        stageCoeffs.Add(2, json.ToArray<int>("stage2"));
        stageCoeffs.Add(3, json.ToArray<int>("stage3"));


        StartCoroutine(StartStage1());
    }
    

    IEnumerator StartStage1()
    {
        startDialog.SetActive(true);

        currentStage = 1;
        SetRoundText(1);


        int[] coeffs = stageCoeffs[1];

        for (int i = 0; i < 10; ++i)
        {          
            // Round-1 amounts use integer division of coins_bonus by the coefficient; for example,
            // 1000 / 3 gives 333.
            slots[i].SetPrize(coinsBonusSum / coeffs[i], 1);
        }

        ResetCoins();

        yield return new WaitForSeconds(1);

        SetCoinsInteractable();
       
    }

    /// <summary>
    /// Also clears prize_selected, so this reset is what lets a round accept a new slot selection.
    /// </summary>
    void ResetCoins()
    {
		prize_selected = false;
        //сбрасиываем монетки
        foreach (CoinObject coin in coins)
        {
			coin.GetComponent<UI2DSprite>().sprite2D = coin_normal;
            coin.ResetCoin();
        }
    }

    void SetCoinsInteractable()
    {
        foreach (CoinObject coin in coins)
        {
            coin.interactable = true;
        }
    }

    IEnumerator StartStage2()
    {
        yield return new WaitForSeconds(2);

        currentStage = 2;

        SetRoundText(2);

        int[] coeffs = stageCoeffs[2];

        for (int i = 0; i < 10; ++i)
        {
            slots[i].SetPrize(coeffs[i], 2);
        }          

        ResetCoins();

        yield return new WaitForSeconds(1);

        SetCoinsInteractable();
    }

    /// <summary>
    /// whithDialog is false for a paid replay, which skips the risk dialog; the 2 s wait before the
    /// slots refill still runs.
    /// </summary>
    IEnumerator StartStage3(bool whithDialog = true)
    {
        if(whithDialog)
        {
            now_win.text = winSum.ToString();
            riskDialog.SetActive(true);
        }
        yield return new WaitForSeconds(2);


        currentStage = 3;

        SetRoundText(3);

        int[] coeffs = stageCoeffs[3];

        for (int i = 0; i < 10; ++i)
        {
            slots[i].SetPrize(coeffs[i], 3);
        }          
        ResetCoins();

        yield return new WaitForSeconds(1);

        SetCoinsInteractable();
    }

    IEnumerator StartFinishGame()
    {
        yield return new WaitForSeconds(2);
        startDialog.SetActive(true);
    }

    void OnWin()
    {
		winLabel.text = Localization.Get("TEXT_COIN_GAME_WIN").Replace("&value", winSum.ToString());
		collectDialog.SetActive(true);
    }

    void OnLoose()
    {
        // A replay is offered only when the player's money2 is at least costForPlayAgain.
        againButton.isEnabled = (Player.current.money2 >= costForPlayAgain);
        againCostLabel.text = costForPlayAgain.ToString();

        StartCoroutine(WaitAndLoose());
    }

    /// <summary>
    /// The skull animation is destroyed at 2.8 s and the loss dialog opens at 3 s.
    /// </summary>
    IEnumerator WaitAndLoose()
    {
		GameObject go_scull = Instantiate(scull_loose_animation);
		go_scull.transform.SetParent(transform);
		go_scull.transform.localScale = Vector3.one;
		go_scull.transform.localPosition = new Vector3(0, 160, 0);

		Destroy(go_scull, 2.8f);

        yield return new WaitForSeconds(3);
        looseDialog.SetActive(true);
    }

    /// <summary>
    /// Deducts the replay price from the local money2 and adds it to money2sum for the server. It
    /// then restores the round-2 total and restarts round 3 without the risk dialog. The losing
    /// pick stays in selectionInGame, and the new pick is added after it.
    /// </summary>
    public void OnAgainClick()
    {
        looseDialog.SendMessage("Hide");
        money2sum +=  costForPlayAgain;
        Player.current.money2 -= costForPlayAgain;
        winSum = m_winSum2Stage; 
		Game.current.googleAnalytics.LogEvent("Google Analytics", "Use Gems", "Coin Game", (long)costForPlayAgain);
        StartCoroutine(StartStage3(false));
        StartCoroutine(WaitAndShowRoundText(3, 0.5f));
    }


    private void SetRoundText(int round)
    {
        textRound.text = Localization.Get("TEXT_COIN_ROUND") + "  " + round.ToString();
    }

    IEnumerator WaitAndShowRoundText(int round, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        AnimateBigRoundText(round);
    }

    /// <summary>
    /// Any round above 2 uses the round-3 sound. The title pops in from zero scale with a bounce
    /// over 0.8 s, then fades over 0.5 s after a 1 s delay; OnFinishAnimate shrinks it back to zero
    /// so it stays hidden.
    /// </summary>
    void AnimateBigRoundText(int round)
    {
        switch (round)
        {
            case 1: GameSound.PlayFX(round1, false, true); break;
            case 2: GameSound.PlayFX(round2, false, true); break;
            default: GameSound.PlayFX(round3, false, true); break;
        }


        bigRoundText.transform.localScale = Vector2.zero;
        bigRoundText.alpha = 1;
        bigRoundText.text = Localization.Get("TEXT_COIN_ROUND") + " : " + round.ToString();
        bigRoundText.depth = 20;

        TweenScale scaleObj = TweenScale.Begin(bigRoundText.gameObject, 0.8f, Vector2.one);
        scaleObj.method = UITweener.Method.BounceIn;

        TweenAlpha alpObj = TweenAlpha.Begin(bigRoundText.gameObject, 0.5f, 0.0f);
        alpObj.delay = 1;

        alpObj.onFinishAction = OnFinishAnimate;
    }

    void OnFinishAnimate()
    {
        bigRoundText.transform.localScale = Vector2.zero;
    }
    
    public void OnStartClick()
    {
        startDialog.SendMessage("Hide");     

        StartCoroutine(WaitAndShowRoundText(1, 0.5f));
    }

    /// <summary>
    /// Same path as OnCollectClick, sending whatever picks selectionInGame holds at that moment.
    /// </summary>
    public void OnTakeMoneyClick()
    {
        OnCollectClick();
    }

    public void OnRiskClick()
    {
        riskDialog.SendMessage("Hide");
        StartCoroutine(WaitAndShowRoundText(3, 0.5f));
    }



    public void OnCollectClick()
    {
        if (collected)
            return;

        collected = true;

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("game", "coins");
        parameters.Add("choice", selectionInGame.ToArray());
        parameters.Add("game_id", Game.current.currentGame.game_id);
        parameters.Add("price_money2", money2sum);

		GameServer.current.Request("games/bonus_choice", "POST", parameters, OnChois);

		// The analytics label caps the pick count at 3, because replays can add more entries.
		Game.current.googleAnalytics.LogEvent("Google Analytics", "MiniGames", "Coin Game - " + Mathf.Clamp(selectionInGame.Count, 0, 3), money2sum);

    }

    /// <summary>
    /// On failure the counter is refreshed and the dialog closes without applying any server data.
    /// </summary>
    void OnChois(RequestData req)
    {
        if (req.isSuccess)
        {
            JSON json = req.Result;
            StartCoroutine(WaitAndCloseDialog(json));
        }
        else
        {
            GamePanelController.current.UpdateCounter();
            HideDialog();
        }
    }

    IEnumerator WaitAndCloseDialog(JSON jsonData)
    {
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
        GamePanelController.current.UpdateCounter();
        HideDialog();
    }

	public override bool OnBackPress ()
	{
		return false;
	}

	/// <summary>
	/// Replaces the base show: it hides the current screen root instead of tweening and raises no
	/// DialogShow event.
	/// </summary>
	public override void ShowDialog ()
	{
		ScreenBase.currentScreen.currentRoot.gameObject.SetActive(false);
	}
		
	/// <summary>
	/// Shows the screen root again and closes at once, with no DialogHide event and no shrink
	/// tween.
	/// </summary>
	public override void HideDialog ()
	{
		ScreenBase.currentScreen.currentRoot.gameObject.SetActive(true);
		CloseDialog();
	}

    public override void CloseDialog()
    {
        EventAggregator.CallEvent(ESlotEvent.SlotEventFinishBonusGame, null);

        base.CloseDialog ();
    }
}
