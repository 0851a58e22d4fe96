/*
 * A screen-blocking overlay that persists across scenes, kept in a static singleton. Set either
 * fades the panel in and enables both colliders to block input, or fades it out over half a second
 * before disabling them and hiding childLocker. Each Set call stops any running fade coroutine
 * first, so the latest call wins.
 */
using UnityEngine;

using System.Collections;


public class Transition : MonoBehaviour
{
    private static Transition current;

    public UIPanel panel;
    public BoxCollider boxCollider;
    public BoxCollider2D boxCollider2D;
    public Transform childLocker;

    public SpriteAnimation anim;

    void Awake()
    {
        Transition.current = this;
        DontDestroyOnLoad(gameObject);
        TweenAlpha.Begin(this.gameObject, 0.1f, 1);
        this.panel.alpha = 0;
        this.childLocker.gameObject.SetActive(true);
    }

    /// <summary>
    /// This throws if no Transition has woken yet, unlike Set, which returns quietly.
    /// </summary>
    public static bool isActive()
    {
        return current.boxCollider2D.enabled;
    }

    public static void Set(bool _active)
    {
        if (Transition.current == null)
        {
            return;
        }
        // The colliders change immediately, before the coroutine runs. On a fade-out they are
        // disabled at once, so input passes while the panel is still fading.
        Transition.current.boxCollider2D.enabled = _active;
        Transition.current.boxCollider.enabled = _active;
        Transition.current.StopAllCoroutines();
        Transition.current.StartCoroutine(Transition.current.SetTransition(_active));
        if (_active)
        {
            Transition.current.OnLoadLevelProgress(0);
        }
    }

    bool activeTransitionProcess = false;

    IEnumerator SetTransition(bool enable)
    {
        activeTransitionProcess = true;

        if (enable)
        {
            childLocker.gameObject.SetActive(true);
            boxCollider2D.enabled = true;
            boxCollider.enabled = true;
            TweenAlpha.Begin(panel.gameObject, 0, 1);
            anim.Play();
        }
        else
        {
            TweenAlpha.Begin(panel.gameObject, 0.5f, 0);
            yield return new WaitForSeconds(0.5f);
            anim.Stop();
            boxCollider2D.enabled = false;
            boxCollider.enabled = false;
            childLocker.gameObject.SetActive(false);
        }

        activeTransitionProcess = false;
        yield return 0;
    }

    /// <summary>
    /// Blocks or unblocks input without any fade and leaves the panel at a near-invisible alpha of
    /// 0.05; Awake must have run first.
    /// </summary>
    public static void SetLockCollider(bool _active)
    {
        Transition.current.panel.alpha = 0.05f;
        Transition.current.boxCollider2D.enabled = _active;
        Transition.current.boxCollider.enabled = _active;
    }

    private void OnStartLoadLevel()
    {
    }

    private void OnLoadLevelProgress(float value)
    {
    }

    private void OnFinishLoadLevel()
    {
    }
}
