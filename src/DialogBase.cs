/*
 * Base behaviour for pop-up dialogs. ShowDialog grows the dialog in with a bounce and raises
 * DialogShow. HideDialog raises DialogHide and shrinks the dialog, then CloseDialog destroys the
 * object. OnDestroy reports the closure through the static OnCloseDialog callback. Subclasses
 * override Init, OnBackPress and the type query.
 */
using System;
using UnityEngine;

public class DialogBase : MonoBehaviour
{
    public UIPanel dialogPanel;

    public GameObject scaleObject;

    public AudioClip customSoundOpenDialog;
    public AudioClip customSoundCloseDialog;

    /// <summary>
    /// Static, so a single subscriber list serves every dialog; DialogManager hooks it to drop
    /// destroyed dialogs from its list.
    /// </summary>
    public static Action<DialogBase> OnCloseDialog = null;
    public virtual EDialogType GetDialogType()
    {
        return EDialogType.invalid;
    }

    public virtual void ShowDialog()
    {
        if (scaleObject != null)
        {
            MTweenScale tweener = MTweenScale.Begin(scaleObject, 0.6f, Vector3.one);
            tweener.from = Vector3.zero;
            tweener.method = UITweener.Method.BounceIn;
            tweener.onFinishAction = null;
        }
        EventAggregator.CallEvent(ESlotEvent.DialogShow, new MessageDialog(this));
    }

    public virtual void Init(System.Collections.Generic.Dictionary<string, object> parameters)
    {
    }

    public virtual bool OnBackPress()
    {
        return true;
    }

    public virtual void HideDialog()
    {
        EventAggregator.CallEvent(ESlotEvent.DialogHide, new MessageDialog(this));
        if (scaleObject != null)
        {
            MTweenScale tweener = MTweenScale.Begin(scaleObject, 0.3f, Vector3.zero);
            tweener.method = UITweener.Method.EaseIn;
            // The object is destroyed only when the 0.3 s shrink finishes; without scaleObject it
            // is closed at once.
            tweener.onFinishAction = CloseDialog;
        }
        else
            CloseDialog();
    }

    public virtual void CloseDialog()
    {
        Destroy(gameObject);
    }

    protected virtual void OnDestroy()
    {
        if (OnCloseDialog != null)
            OnCloseDialog(this);
    }
}
