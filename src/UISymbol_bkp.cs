/*
 * A symbol view that draws the normal image through an NGUI UI2DSprite and uses a separate
 * SpriteRenderer for depth, frame placement and stopping animation. Activation runs as named
 * coroutines that show a frame and background for a time and then call SetNormal. A sticky flag,
 * cleared only by SetNormal(true), makes both SetNormal and repeated SetActive calls return
 * without changes.
 */
using UnityEngine;
using System;
using System.Collections;

public class UISymbol_bkp : MonoBehaviour {

    public SymbolInfo symbol;

    UI2DSprite spriteSymbol1;

    SpriteRenderer spriteSymbol;

    SpriteRenderer frameSprite;
    SpriteRenderer textSprite;

    SpriteRenderer spriteFrame;
    SpriteRenderer spriteFrameBg;

    GameObject activePrefab;

    bool isActive = false;
    bool activeUntilSpin = false;

    int normalDepth = -15;
    int activeDepth = -12;

    void Awake() {
        spriteSymbol1 = NGUITools.AddChild<UI2DSprite>(gameObject);
        spriteSymbol = NGUITools.AddChild<SpriteRenderer>(gameObject);
    }

    public void SetNormal(bool resetState = false) {
        if(resetState) {
            activeUntilSpin = false;
        }
        if(activeUntilSpin) {
            return;
        }
        isActive = false;

        // The normal image is set on the UI2DSprite and resized to its native pixel size.
        spriteSymbol1.sprite2D = symbol.normalSprite;
        spriteSymbol1.MakePixelPerfect();

        SpriteVideoCache.StopAnimate(symbol.activeAnimationType, spriteSymbol);

        if(activePrefab != null) {
            Destroy(activePrefab);
        }
        if(frameSprite != null) {
            frameSprite.gameObject.SetActive(false);
        }

        if(textSprite != null) {
            textSprite.gameObject.SetActive(false);
        }

        if(spriteFrame != null) {
            DestroyImmediate(spriteFrame.gameObject);
        }
        if(spriteFrameBg != null) {
            DestroyImmediate(spriteFrameBg.gameObject);
        }
    }

    public void SetActive(float time, Color color, bool _activeUntilSpin = false, EAnimationType activeFrame = EAnimationType.frame1) {
        if(_activeUntilSpin) {
            activeUntilSpin = true;
        }
        // Once the symbol is sticky and active, further activations are ignored, so the first
        // frame and timer stay.
        if(activeUntilSpin && isActive) {
            return;
        }

        if(symbol.activePrefab != null && activePrefab == null) {
            activePrefab = Instantiate(symbol.activePrefab);
            activePrefab.transform.SetParent(transform);
            activePrefab.transform.localScale = symbol.activePrefabScale;
            activePrefab.transform.localPosition = symbol.activePrefabPivot;
        }

        spriteSymbol.sortingOrder = activeDepth;

        StopCoroutine("ActiveAnimation");

        FrameInfo frameInfo = null;
        // Any id from 0 upward is looked up; only a negative id leaves the frame empty.
        if(symbol.activeFrameId >= 0) {
            frameInfo = SlotGame.current.GetFrameInfo(symbol.activeFrameId);
        }

        // A time of 0 or less falls back to the symbol's own activeTime, which is 2 seconds by
        // default.
        AnimInfo info = new AnimInfo((time > 0) ? time : symbol.activeTime, color, frameInfo);
        // The coroutine is started by name so that the StopCoroutine call above can cancel a
        // running one with the same name, restarting the timer on each activation.
        StartCoroutine("ActiveAnimation", info);
    }

    IEnumerator ActiveAnimation(AnimInfo info) {
        // The body runs synchronously up to the first yield, so isActive is already true when
        // SetActive returns.
        isActive = true;

        SetState(symbol.activeSprite);
        SetFrame(info.frameInfo, info.color);

        yield return new WaitForSeconds(info.time);

        SetNormal();
    }

    public void SetExtraActive(float time, Color color) {
        StopCoroutine("ExtraActiveAnimation");

        // The extra state starts from the normal look, unless the sticky flag makes SetNormal
        // return early; it does not set isActive.
        SetNormal();

        FrameInfo frameInfo = null;
        if(symbol.activeFrameId >= 0) {
            frameInfo = SlotGame.current.GetFrameInfo(symbol.activeFrameId);
        }

        AnimInfo info = new AnimInfo((time > 0) ? time : symbol.activeTime, color, frameInfo);
        StartCoroutine("ExtraActiveAnimation", info);
    }

    IEnumerator ExtraActiveAnimation(AnimInfo info) {
        SetState(symbol.activeSprite);
        SetFrame(info.frameInfo, info.color);

        yield return new WaitForSeconds(info.time);

        SetNormal();
    }

    void SetState(Sprite spr) {
    }

    void SetFrame(FrameInfo frameInfo, Color _color) {
        if(frameInfo == null) {
            if(spriteFrame != null) {
                DestroyImmediate(spriteFrame.gameObject);
            }

            if(spriteFrameBg != null) {
                DestroyImmediate(spriteFrameBg.gameObject);
            }
        } else {
            // With a frame info, the frame is drawn only if the symbol allows it, and it is tinted
            // with the line colour when the frame asks for it, otherwise white.
            if(symbol.useActiveFrame) {
                if(frameInfo.frameSprite != null) {
                    SetSpriteFrame(ref spriteFrame, frameInfo.frameSprite, frameInfo.frameAnim, 0, (frameInfo.withLineColor) ? _color : Color.white);
                }
                if(frameInfo.bgSprite != null) {
                    // The background goes two steps below the symbol's depth, so at active depth
                    // -12 it sits at -14.
                    SetSpriteFrame(ref spriteFrameBg, frameInfo.bgSprite, frameInfo.bgAnim, spriteSymbol.sortingOrder - 2, Color.white);
                }
            }
        }
    }

    /// <summary>
    /// Passing the field by ref lets this create the renderer on first use and store it back, so
    /// later calls reuse it.
    /// </summary>
    void SetSpriteFrame(ref SpriteRenderer srp, Sprite spr, RuntimeAnimatorController anim, int dept, Color color) {
        if(srp == null) {
            srp = NGUITools.AddChild<SpriteRenderer>(gameObject);
        }
        srp.sortingOrder = dept;
        srp.sprite = spr;
        srp.color = color;
        var comp = TweenAlpha.Begin(srp.gameObject, 0.2f, 1);
        comp.from = 0;
        if(anim != null) {
            if(srp.GetComponent<Animator>() == null) {
                srp.gameObject.AddComponent<Animator>();
            }
            srp.GetComponent<Animator>().runtimeAnimatorController = anim;
            // Rebind restarts the animator with the newly assigned controller.
            srp.GetComponent<Animator>().Rebind();
        }
    }

    public void MoveToPosition(Vector3 targetPosition, Action onFinish, float time) {
        MTweenPosition.Begin(gameObject, time, targetPosition, onFinish);
    }

    private class AnimInfo {
        public float time;
        public Color color;
        public FrameInfo frameInfo;

        public AnimInfo(float _time, Color _color, FrameInfo _frameInfo) {
            time = _time;
            color = _color;
            frameInfo = _frameInfo;
        }
    }
}
