/*
 * Pops a dialog in with a bounce scale tween each time it is enabled and shrinks it out on Hide.
 * It raises DialogShow or DialogHide events and deactivates the object once the hide tween ends.
 */
using UnityEngine;

public class InGameDialog : MonoBehaviour {
    public GameObject scaleObject;

    void OnEnable()
    {
        scaleObject.transform.localScale = Vector3.zero;
        Show();        
    }

    public void Show()
    {
        TweenScale tween = TweenScale.Begin(scaleObject, 0.5f, Vector3.one);
        tween.method = UITweener.Method.BounceIn;
        // This clears a finish callback left by Hide, so a show tween does not deactivate the
        // dialog.
        tween.onFinishAction = null;
        EventAggregator.CallEvent(ESlotEvent.DialogShow);
    }

    public void Hide()
    {
        TweenScale tween = TweenScale.Begin(scaleObject, 0.5f, Vector3.zero);
        tween.method = UITweener.Method.EaseIn;
        tween.onFinishAction = OnFinish;
        EventAggregator.CallEvent(ESlotEvent.DialogHide);
    }

    public void OnFinish()
    {
        gameObject.SetActive(false);
    }
}
