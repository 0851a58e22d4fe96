/*
 * Drives how one reel symbol looks: its normal sprite, the active state with an optional prefab,
 * the win frame and background, and the text animation for wild, bonus and scatter types.
 * SetActive raises the symbol, builds a frame and starts a coroutine that calls SetNormal after
 * the given time. A sticky flag, set through SetActive and cleared only by SetNormal(true), keeps
 * the symbol active across those timed resets, which then remove only the frame. Awake creates the
 * base sprite renderer that every other method uses.
 */
using UnityEngine;
using System;
using System.Collections;

public class UISymbol : MonoBehaviour {

    public SymbolInfo symbol;

    SpriteRenderer spriteSymbol;

    SpriteRenderer frameSprite;
    SpriteRenderer textSprite;

    SpriteRenderer spriteFrame;
    SpriteRenderer spriteFrameBg;

    UIFrameMeshRenderer frame;
    UIFrameBackground frameBackground;

    GameObject activePrefab;

    bool isActive = false;
    bool activeUntilSpin = false;

    /// <summary>
    /// Active symbols are drawn at -12, above the -15 of normal ones and below the text animation
    /// at 5.
    /// </summary>
    int normalDepth = -15;
    int activeDepth = -12;

    void Awake() {
        spriteSymbol = NGUITools.AddChild<SpriteRenderer>(gameObject);
    }
    public void SetNormal(bool resetState = false) {
        if(resetState) {
            activeUntilSpin = false;
        }
        // While the sticky flag is set, only the frame and the text sprite's image are removed;
        // the prefab, depth and animation stay.
        if(activeUntilSpin) {
            if(frame != null) {
                DestroyImmediate(frame.gameObject);
            }
            if(textSprite != null) {
                textSprite.sprite = null;
            }
            return;
        }
        isActive = false;

        spriteSymbol.color = new Color(1, 1, 1, 1);

        spriteSymbol.sprite = symbol.normalSprite;
        spriteSymbol.sortingOrder = normalDepth;

        SpriteVideoCache.StopAnimate(symbol.activeAnimationType, spriteSymbol);

        if(activePrefab != null) {
            DestroyImmediate(activePrefab);
        }
        if(frame != null) {
            DestroyImmediate(frame.gameObject);
        }
        if(frameBackground != null) {
            DestroyImmediate(frameBackground.gameObject);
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

    public void SetActive(float time, int combinationId, bool _activeUntilSpin = false) {
        if(_activeUntilSpin) {
            activeUntilSpin = true;
        }
        // A repeat activation of a sticky, already active symbol only redraws the frame, which
        // also restarts its timer.
        if(activeUntilSpin && isActive) {
            CreateFrame(time, combinationId);
            return;
        }
        isActive = true;

        // The prefab is created once per activation cycle and the base sprite is made transparent
        // under it; SetNormal destroys the prefab, so the next activation builds it again.
        if(symbol.activePrefab != null && activePrefab == null) {
            spriteSymbol.color = new Color(1f, 1f, 1f, 0f);

            activePrefab = Instantiate(symbol.activePrefab);
            activePrefab.transform.SetParent(transform);
            activePrefab.transform.localScale = symbol.activePrefabScale;
            activePrefab.transform.localPosition = symbol.activePrefabPivot;
        }

        spriteSymbol.sortingOrder = activeDepth;

        StopCoroutine("ActiveAnimation");

        CreateFrame(time, combinationId);
        CheckActiveAnimation();
    }

    public void SetExtraActive(float time, int combinationId, bool _activeUntilSpin = false) {
        // With an active sprite, only the image is swapped, with no frame, depth change or timer;
        // otherwise the full activation runs.
        if(symbol.activeSprite != null) {
            spriteSymbol.sprite = symbol.activeSprite;
        } else {
            SetActive(time, combinationId, _activeUntilSpin);
        }
    }

    void CheckActiveAnimation() {
        Vector2 pos = Vector2.zero;
        // Only wild, bonus and scatter symbols get a text animation; other types return here
        // without touching the text sprite.
        switch(symbol.activeAnimationType) {
            case EAnimationType.wild:
            pos = SlotGame.current.resourcesPack.wildTextPosition;
            break;
            case EAnimationType.bonus:
            pos = SlotGame.current.resourcesPack.bonusTextPosition;
            break;
            case EAnimationType.scatter:
            pos = SlotGame.current.resourcesPack.scatterTextPosition;
            break;
            default:
            return;
        }
        // The text sprite is created on first need and reused afterwards, since SetNormal only
        // hides it.
        if(textSprite == null) {
            textSprite = NGUITools.AddChild<SpriteRenderer>(gameObject);
        }
        textSprite.sortingOrder = 5;
        textSprite.transform.localPosition = pos;

        SpriteVideoCache.AnimateImage(symbol.activeAnimationType, textSprite);

        textSprite.gameObject.SetActive(true);
    }

    /// <summary>
    /// The frame fades in over 0.2 seconds from transparent; after the given time SetNormal runs,
    /// which for a sticky symbol removes just the frame.
    /// </summary>
    IEnumerator ShowFrame(UIFrameMeshRenderer frame, float time) {
        TweenAlphaMesh.Begin(frame.gameObject, 0.2f, 1).from = 0;
        yield return new WaitForSeconds(time);
        SetNormal();
    }
        
    private void CreateFrame(float time, int combinationId) {
        FrameInfo fi = null;
        // Both ids are 1-based: activeFrameId 2 and combinationId 3 use frames[1] and line texture
        // cache[2]. If either is 0, nothing is built and no timer starts, so the symbol stays
        // active until SetNormal is called elsewhere.
        if(symbol.activeFrameId > 0 && combinationId > 0) {
            fi = SlotGame.current.resourcesPack.frames[symbol.activeFrameId - 1];

            // A frame still shown is replaced, and its timer stopped so that it cannot end the new one.
            StopAllCoroutines();
            if(frame != null) {
                DestroyImmediate(frame.gameObject);
            }
            frame = NGUITools.AddChild<UIFrameMeshRenderer>(gameObject);
            frame.Init(fi.size, LinesTexturesCache.current.cache[combinationId - 1], 32);
            frame.transform.localPosition = fi.pivot;

            CreateBackground(fi);

            StartCoroutine(ShowFrame(frame, time));
        }

    }

    private void CreateBackground(FrameInfo fi){
        // The old background is always removed; a new one is made only when the frame enables it
        // and gives a background sprite.
        if(frameBackground != null) {
            DestroyImmediate(frameBackground.gameObject);
        }
        if(!fi.useFrameBackground) {
            return;
        }
        if(fi.useFrameBackground && fi.spriteBg == null) {
            return;
        }
        frameBackground = NGUITools.AddChild<UIFrameBackground>(gameObject);
        frameBackground.Init(fi.sizeBg, fi.spriteBg);
    }

    public void MoveToPosition(Vector3 targetPosition, Action onFinish, float time) {
        MTweenPosition.Begin(gameObject, time, targetPosition, onFinish);
    }

    /// <summary>
    /// The custom frame lives on its own timer and is destroyed after time seconds, independent of
    /// SetNormal.
    /// </summary>
    public void ShowCastomFrame(GameObject prefab, float time) {
        GameObject customFrame = Instantiate(prefab);
        customFrame.transform.SetParent(transform);
        customFrame.transform.localScale = Vector3.one;

        customFrame.transform.localPosition = Vector3.zero;

        Destroy(customFrame, time);
    }

    public void FadeReplaceSymbol(SymbolInfo new_symbol) {
        var oldSymbol = NGUITools.AddChild<SpriteRenderer>(gameObject);
        // The old image is laid one step above the new one (-14 over -15) while the two cross-fade
        // over 0.3 seconds.
        oldSymbol.sortingOrder = normalDepth + 1;
        oldSymbol.sprite = symbol.normalSprite;

        spriteSymbol.color = new Color(1, 1, 1, 0);
        spriteSymbol.sortingOrder = normalDepth;
        spriteSymbol.sprite = new_symbol.normalSprite;

        TweenAlpha.Begin(oldSymbol.gameObject, 0.3f, 0);
        TweenAlpha.Begin(spriteSymbol.gameObject, 0.3f, 1);
        // The old sprite is removed once its fade out has played.
        Destroy(oldSymbol.gameObject, 0.3f);

        // Swapping the info last means later SetNormal and SetActive calls use the new symbol's
        // sprites.
        symbol = new_symbol;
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
