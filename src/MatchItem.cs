/*
 * A match-3 board piece paired with its UIMatchItem view. It builds the sprite, then moves the
 * view, bounces it back or scales it out with tweens. Every piece that is mid-tween is tracked in
 * the shared static movedItems list, and CanMove is true only when that list is empty. Each tween
 * therefore adds the item, and its finish path removes it. Board cells come from the view's local
 * position divided by UIMatchDesk.current.celSize, and scaling out clears that cell in
 * UIMatchDesk.current.matrix before destroying the view.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchItem
{
    public UIMatchItem uiitem;
    public int id;
    public EMatch3ItemType itemType;
    public static List<MatchItem> movedItems = new List<MatchItem>();
    public static bool CanMove { get { return movedItems.Count == 0; } }
    Vector2 returnPosition;

    public bool isCenterScore;

    public MatchItem(GeneratedItem gi, Vector2 pos, Transform parent, Vector2 size)
    {
        id = gi.id;
        itemType = gi.type;
        GenerateUIItem(pos, parent, gi.sprite, size);
    }

    public void GenerateUIItem(Vector2 pos, Transform parent, Sprite sprite, Vector2 size)
    {
            uiitem = NGUITools.AddChild<UIMatchItem>(parent.gameObject);
            uiitem.transform.localScale = Vector2.one;
            uiitem.item = this;
            var spriteComponent = uiitem.gameObject.GetComponent<UI2DSprite>();
            spriteComponent.sprite2D = sprite;
            spriteComponent.depth = 2;
            spriteComponent.width = (int)size.x;
            spriteComponent.height = (int)size.y;
            uiitem.transform.localPosition = pos;
        // Wild and scatter pieces get a child label sprite drawn above the piece at depth 3, at
        // half scale and 30 units below its centre.
        if (itemType != EMatch3ItemType.item)
        {
                var textSprite = NGUITools.AddChild<UI2DSprite>(uiitem.gameObject);
            textSprite.depth = 3;

            switch (itemType)
            {
                case EMatch3ItemType.wild:
                    textSprite.sprite2D = UIMatchDesk.current.wildTextSprite;
                    break;

                case EMatch3ItemType.scatter:
                    textSprite.sprite2D = UIMatchDesk.current.scatterTextSprite;
                    break;
            }
            textSprite.MakePixelPerfect();
            textSprite.transform.localPosition = new Vector3(0, -30, 0);
            textSprite.transform.localScale = Vector3.one * 0.5f;
        }
    }

    public void MoveToPosition(Vector2 pos, float time = 0.4f)
    {
        AddToMoveList();

        TweenPosition tween = TweenPosition.Begin(uiitem.gameObject, time, pos);
        
        tween.onFinishAction = SkipSelection;
    }


    /// <summary>
    /// This starts no tween; it swaps the finish callback of the TweenPosition already on the view.
    /// A move must therefore be running or finished first, and once it ends WaitAndReturn tweens
    /// back to pos in 0.2 seconds.
    /// </summary>
    public void ReturnToPosition(Vector2 pos, float time = 0.4f)
    {
        AddToMoveList();
        returnPosition = pos;
        
        TweenPosition tween = uiitem.gameObject.GetComponent<TweenPosition>();

       
        tween.onFinishAction = WaitAndReturn;
    }

    void WaitAndReturn()
    {
        AddToMoveList();
        
        TweenPosition tween = TweenPosition.Begin(uiitem.gameObject, 0.2f, returnPosition);
        tween.onFinishAction = OnEndTween;

        uiitem.SkipSelection();
    }

    public Position GetMatrixPosition()
    {
        Position pos = new Position();
        // Y is negated because rows grow downward. With celSize 100, a localPosition of (250,
        // -130) gives cell (2, 1).
        pos.x = Mathf.FloorToInt(uiitem.transform.localPosition.x / UIMatchDesk.current.celSize.x);
        pos.y = Mathf.FloorToInt(-uiitem.transform.localPosition.y / UIMatchDesk.current.celSize.y);

        return pos;
    }

    public void RemoveItem(float time = 0.2f)
    {
        AddToMoveList();

        TweenScale tween = TweenScale.Begin(uiitem.gameObject, time, Vector2.zero);

        tween.onFinishAction = OnEndScaleOut;
    }

    /// <summary>
    /// The Contains check keeps each item listed once, so a single OnEndTween frees it even when
    /// tweens were chained.
    /// </summary>
    public void AddToMoveList()
    {
        if (!movedItems.Contains(this))
        {
            movedItems.Add(this);
        }
    }

    public void OnEndTween()
    {
        if (movedItems.Contains(this))
        {
            movedItems.Remove(this);
        }
    }

    void SkipSelection()
    {
        uiitem.SkipSelection();
        OnEndTween();
    }

    void OnEndScaleOut()
    {
        Position pos = GetMatrixPosition();

        // Any exception from the matrix write, such as a cell out of range, is swallowed so the
        // view is still destroyed.
        try
        {
            UIMatchDesk.current.matrix[pos.x, pos.y] = null;
        }
        catch (System.Exception)
        {
        }

        OnEndTween();
        GameObject.Destroy(uiitem.gameObject);
    }

    void OnDestroy()
    {
        OnEndTween();
    }
}
