/*
 * Shows an end-of-feature banner for either a bonus game or free spins, picked by the "type"
 * parameter; Init shows only the matching part and plays its sound, and the start button resumes
 * the slot event queue before the dialog hides.
 */
using UnityEngine;

public class CongratulationsDialog : DialogBase
{
    public GameObject freeSpinsPart;
    public GameObject bonusGamePart;

    public AudioClip freeSpinsAudio;
    public AudioClip bonusGameAudio;

    private ECongratulationsType currentType = ECongratulationsType.bonus_game;
    public override EDialogType GetDialogType()
    {
        return EDialogType.CongratulationsDialog;
    }

    public override void Init(System.Collections.Generic.Dictionary<string, object> parameters)
    {
        // The "type" value must be a boxed int, because any other boxed type throws when it is
        // unboxed.
        currentType = (ECongratulationsType)((int)parameters["type"]);

       
        switch (currentType)
        {
            case ECongratulationsType.bonus_game:
            {
                    freeSpinsPart.SetActive(false);
                    GameSound.PlayFX(bonusGameAudio, false, true);
                }
                break;
            case ECongratulationsType.free_spins:
            {
                    bonusGamePart.SetActive(false);
                    GameSound.PlayFX(freeSpinsAudio, false, true);
                }
                break;
        }

    }

    public void OnStartClick()
    {
        EventAggregator.CallEvent(ESlotEvent.QueueEventResume, null);

        if (currentType == ECongratulationsType.bonus_game)
        {
            // For a bonus game, the spin button's click handler is called directly, so play goes
            // on without a tap.
            UISpinButton.current.OnButtonClick();
        }

        HideDialog();
    }

    public override bool OnBackPress()
    {
        // Returning false makes DialogManager.CloseDialog leave this dialog open when the back key
        // is pressed.
        return false;
    }

   
}
